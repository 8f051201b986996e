// A road for the scenes: a square of four connection points, built as the road tool lays one out.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// A road around center: a point at the middle of each side of a square, heading anticlockwise seen
	/// from above, each joined to the next by a segment that turns the square's corner. The road is a
	/// 2 x halfWidth asphalt strip on the Road layer, regenerated before it is returned.
	/// </summary>
	public static Road SquareRoad(Vector3 center, float halfSize, float halfWidth) {
		Road road = new GameObject("Road").AddComponent<Road>();
		road.definition.meshWidth = halfWidth;
		ProfileSubMesh asphalt = new ProfileSubMesh();
		asphalt.material = new Material(Shader.Find("Diffuse"));
		asphalt.material.name = "Asphalt";
		asphalt.layer = LayerMask.NameToLayer("Road");
		foreach (float x in new[] { -1f, 0f, 1f })
			asphalt.points.Add(new ProfilePoint { position = new Vector2(x, 0), texcoordX = (x + 1) / 2 });
		road.definition.profiles.Add(asphalt);

		Transform dump = road.GetDumpObject("__RoadInternal");
		Vector3[] sides = { Vector3.back, Vector3.right, Vector3.forward, Vector3.left };
		for (int i = 0; i < 4; i++) {
			ConnectionPoint p = new GameObject("ConnectionPoint" + i).AddComponent<ConnectionPoint>();
			p.transform.parent = dump;
			p.transform.position = center + sides[i] * halfSize;
			p.control = sides[(i + 1) % 4] * halfSize * road.curvaturePercentage;
			road.points.Add(p);
		}
		for (int i = 0; i < 4; i++) {
			MeshSegment s = new GameObject("MeshSegment" + i).AddComponent<MeshSegment>();
			s.transform.parent = dump;
			s.road = road;
			s.segments = road.defaultSegments;
			s.connections.Add(road.points[i]);
			s.connections.Add(road.points[(i + 1) % 4]);
			road.points[i].segmentA = s;
			road.points[(i + 1) % 4].segmentB = s;
			road.segments.Add(s);
		}
		road.Regenerate();
		return road;
	}
}
