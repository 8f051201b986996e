/*
 * Tests of the ambient level: each loads _Ambient and then checks its flock of birds, its gondola
 * on a cable, its refraction camera and its text generator after running frames.
 */
using UnityEngine;
using Xunit;

public class AmbientTests {
	/// <summary>
	/// Every test here begins with this call, so each sees the level as loaded before any frame has
	/// run.
	/// </summary>
	static void LoadAmbient() {
		Player.Start();
		Application.LoadLevel("_Ambient");
		Application.LoadPending();
	}

	/// <summary>
	/// Smallest distance between any two distinct members, checking each ordered pair, so every
	/// pair twice; with fewer than two members it stays Infinity. Birds at x 0, 2 and 5 give 2.
	/// </summary>
	static float Closest(Transform[] members) {
		float closest = Mathf.Infinity;
		foreach (Transform a in members)
			foreach (Transform b in members)
				if (a != b) closest = Mathf.Min(closest, Vector3.Distance(a.position, b.position));
		return closest;
	}

	[Fact]
	public void AFlocksMembersSpreadApartAndKeepApartAsTheyFly() {
		LoadAmbient();
		Transform[] birds = new Transform[4];
		for (int i = 0; i < 4; i++) birds[i] = GameObject.Find("Bird" + i).transform;
		// The birds start within one unit of each other; after 240 frames no two are closer than
		// 3, after 240 more the closest pair has not drawn nearer, and every bird keeps z above
		// -15.
		Assert.True(Closest(birds) < 1);
		Player.Frames(240);
		float spread = Closest(birds);
		Assert.True(spread > 3);
		Player.Frames(240);
		Assert.True(Closest(birds) >= spread);
		Assert.All(birds, b => Assert.True(b.position.z > -15));
	}

	[Fact]
	public void TheGondolaRunsOnACurveThroughItsControlPointsAndTurnsBackAtItsEnd() {
		LoadAmbient();
		CurveObject cable = GameObject.Find("Cable").GetComponent<CurveObject>();
		float t;
		// The curve must start and end exactly on the first and last control points, by Vector3's
		// == within 1e-5, and pass close to the middle one.
		Assert.True(cable.curve.Evaluate(0) == cable.points[0].position);
		Assert.True(cable.curve.Evaluate(1) == cable.points[2].position);
		Assert.True(Utils.ApproximatelyEqual(cable.points[1].position, cable.curve.ClosestPointOnCurve(cable.points[1].position, 40, out t)));

		Transform gondola = GameObject.Find("Gondola").transform;
		float leftmost = 0;
		// Tracks the smallest x the gondola reaches over 240 single frames. It starts at 0, so a
		// gondola that never goes left of 0 fails the next check, which wants about -30 to one
		// decimal place; being more than 5 units right of that at the end shows it turned back.
		for (int i = 0; i < 240; i++) {
			Player.Frames(1);
			leftmost = Mathf.Min(leftmost, gondola.position.x);
		}
		Assert.Equal(-30, leftmost, 1);
		Assert.True(gondola.position.x > leftmost + 5);
		// The cabin's joint axis is given in its own space, so it lies along the turned cabin's right.
		Transform cabin = GameObject.Find("Cabin").transform;
		Assert.True(Utils.ApproximatelyEqual(cabin.right, cabin.TransformDirection(cabin.GetComponent<ConfigurableJoint>().axis)));
	}

	[Fact]
	public void TheMainCamerasImageEffectsRunAndTheTextGeneratorGivesATexture() {
		LoadAmbient();
		Player.Frames(2);
		// The refraction camera renders at a quarter of the screen width by integer division; a
		// 950-wide screen gives 237.
		Assert.Equal(Screen.width / 4, GameObject.Find("RefractionCamera").camera.targetTexture.width);
		Assert.Contains(GUIPasses.lastRepaint, d => d.texture != null && d.texture.width == 77 && d.texture.height == 22);
	}

	[Fact]
	public void TheTextGeneratorMakesANewTextureForTheSameTextAtAnotherSize() {
		LoadAmbient();
		Player.Frames(2);
		Texture2D big = GameObject.Find("TextGenerator").GetComponent<TextGenerator>().GetText("Ambient", 44);
		// The text asked for at size 44 comes out 154 by 44, twice the 77 by 22 texture that the
		// previous test finds in the repaint.
		Assert.Equal(154, big.width);
		Assert.Equal(44, big.height);
	}
}
