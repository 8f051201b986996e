/*
 * Tests of car effects: the skid trail's mesh as points are added one a frame, and in a race the
 * engine pitch under throttle and the driver's jump animation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarEffectsTests {
	[Fact]
	public void ASkidTrailsMeshGrowsTwoVerticesAPointUpToItsMostPointsAndFadesItsOldestEnd() {
		Player.Start();
		Player.Execute("load Harbour");
		Player.Frames(1);
		SkidmarkGenerator skids = GameObject.FindWithTag("SkidmarkGenerator").GetComponent<SkidmarkGenerator>();
		// With at most 8 points, a trail has two vertices per point and two triangles, 6 indices,
		// per gap between points: after the 5th point (i 4) that is 10 vertices and 24 indices,
		// and from the 8th point on it stays at 16 and 42.
		skids.maxSkidMarkPoints = 8;
		int trail = SkidmarkGenerator.skidmarkRoot.transform.childCount;
		object wheel = new object();
		for (int i = 0; i < 12; i++) {
			skids.AddSkidmarkPoint(wheel, Color.black, new Vector3(0.25f * i, 0, 0), Vector3.right, Vector3.up, 0.3f);
			Mesh mesh = SkidmarkGenerator.skidmarkRoot.transform.GetChild(trail).GetComponent<MeshFilter>().sharedMesh;
			if (i > 0) Assert.Equal(2 * Mathf.Min(i + 1, 8), mesh.vertices.Length);
			if (i > 0) Assert.Equal(6 * Mathf.Min(i, 7), mesh.triangles.Length);
			Player.Frames(1);
		}
		Mesh last = SkidmarkGenerator.skidmarkRoot.transform.GetChild(trail).GetComponent<MeshFilter>().sharedMesh;
		// After 12 points 0.25 apart the oldest kept point is the 5th, at x 1, and its first
		// vertex lies 0.3 off it along z.
		Assert.Equal(new Vector3(1, 0, 0.3f), last.vertices[0]);
		// The alpha of the first vertex of each of the four oldest kept points runs 0, 0.25, 1, 1,
		// so the trail fades out toward its oldest end.
		Assert.Equal(new[] { 0, 0.25f, 1, 1 }, last.colors.Where((c, n) => n % 2 == 0).Take(4).Select(c => c.a));
	}

	[Fact]
	public void DrivingRaisesTheEngineSoundsPitchAndAJumpPlaysTheDriversJump() {
		GameObject car = DrivingTests.LoadRace();
		AudioSource engine = car.GetComponents<AudioSource>().Single(s => s.clip.name == "engine");
		float idle = engine.pitch;
		Input.SetAxis("Vertical", 1);
		Player.Frames(120);
		// Throttle held for 120 frames must lift the engine's pitch more than 0.1 above its value
		// at the start.
		Assert.True(engine.pitch > idle + 0.1f);
		Player.Execute("button Jump down");
		Player.Frames(2);
		Player.Execute("button Jump up");
		Assert.Equal(1, car.transform.Find("Driver").animation["jump"].weight);
	}
}
