/*
 * These tests check the road system on a square track built by Scenes.SquareRoad, and they check a
 * standalone Bezier curve. Each road test calls Player.Start() before it builds a scene. The tests
 * cover the per-segment meshes and colliders, the two extreme racing curves, an open road that
 * yields no single curve, two roads merged into one, and how Bezier closest-point search and
 * distance-based movement agree with Evaluate.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RoadTests {
	[Fact]
	public void ASquareRoadRegeneratesOneMeshASegment() {
		Player.Start();
		Road road = Scenes.SquareRoad(Vector3.zero, 40, 5);
		// The square has four segments, so it should have four filters and, at the end, four
		// colliders, one of each per segment.
		MeshFilter[] filters = road.GetComponentsInChildren<MeshFilter>();
		Assert.Equal(4, filters.Length);
		foreach (MeshFilter f in filters) {
			Mesh m = f.sharedMesh;
			Assert.NotEmpty(m.triangles);
			Assert.Equal(m.vertices.Length, m.uv.Length);
			// Every triangle index must address an existing vertex, so indices run from 0 to
			// vertices.Length - 1.
			Assert.All(m.triangles, t => Assert.InRange(t, 0, m.vertices.Length - 1));
		}
		Assert.Equal(4, road.GetComponentsInChildren<MeshCollider>().Length);
	}

	[Fact]
	public void TheRacingLineIsAClosedLoopThroughThePointsInOrder() {
		Player.Start();
		Road road = Scenes.SquareRoad(Vector3.zero, 40, 5);
		// The probe point sits next to the (0,0,-40) corner, and each curve should start exactly
		// there. A quarter of the way round is the (40,0,0) corner, and a probe at (-45,0,0)
		// should project to t≈0.75, the (-40,0,0) corner.
		List<Curve> extremes = road.GetCurveExtremes(new Vector3(1, 0, -40));
		Assert.Equal(2, extremes.Count);
		foreach (Curve c in extremes) {
			Assert.True(c.Evaluate(0) == new Vector3(0, 0, -40));
			Assert.True(Utils.ApproximatelyEqual(c.Evaluate(0), c.Evaluate(1)));
			Assert.True(Utils.ApproximatelyEqual(new Vector3(40, 0, 0), c.Evaluate(0.25f)));
			float t;
			c.ClosestPointOnCurve(new Vector3(-45, 0, 0), 40, out t);
			Assert.Equal(0.75f, t, 2);
		}
	}

	[Fact]
	public void AnOpenRoadGivesNoCircuitAndASecondLoopLeavesEachPointOnce() {
		Player.Start();
		Road road = Scenes.SquareRoad(Vector3.zero, 40, 5);
		MeshSegment cut = road.segments[1];
		// Clearing both links of segment 1 and removing it breaks the loop, so no single curve can
		// be found.
		cut.connections[0].segmentA = cut.connections[1].segmentB = null;
		road.segments.Remove(cut);
		Assert.Empty(road.GetSingleCurve(new Vector3(1, 0, -40), false));

		road = Scenes.SquareRoad(Vector3.zero, 40, 5);
		Road pit = Scenes.SquareRoad(new Vector3(100, 0, 0), 10, 5);
		// The pit segments are pointed at the main road before merging. The final count of 8 (4 +
		// 4) shows that each point is kept once after Regenerate.
		foreach (MeshSegment s in pit.segments) s.road = road;
		road.points.AddRange(pit.points);
		road.segments.AddRange(pit.segments);
		road.Regenerate();
		Assert.Equal(8, road.points.Count);
	}

	[Fact]
	public void ABeziersClosestPointAndMoveOverCurveAgreeWithEvaluate() {
		Bezier b = new Bezier(Vector3.zero, new Vector3(0, 0, 10), new Vector3(10, 0, 10), new Vector3(10, 0, 0));
		float t;
		Assert.True(Utils.ApproximatelyEqual(b.Evaluate(0.3f), b.ClosestPointOnCurve(b.Evaluate(0.3f) + Vector3.up, 40, out t)));
		Assert.Equal(0.3f, t, 3);

		float distance = b.length / 2;
		// This Bezier is symmetric, so half its length from t=0 lands at t=0.5 and the whole
		// distance is consumed.
		Vector3 half = b.MoveOverCurve(0, ref distance, 20, out t);
		Assert.Equal(0.5f, t, 3);
		Assert.True(b.Evaluate(t) == half);
		Assert.Equal(0f, distance);

		distance = b.length;
		// Asking for a full length from t=0.5 stops at the destination with t=1, and the unused
		// half length is left in distance.
		Assert.True(Utils.ApproximatelyEqual(b.destination, b.MoveOverCurve(t, ref distance, 20, out t)));
		Assert.Equal(1f, t, 3);
		Assert.Equal(b.length / 2, distance, 2);
	}
}
