/*
 * Builds the segment between each connection and the next as two straight runs meeting at a mitred
 * corner where their tangent lines cross. Every run emits strips into every submesh. Without split
 * the meshes are created at once. In split mode each piece ends its strip, and Split creates the
 * meshes once after all pieces are built.
 */
using UnityEngine;

public class StraightSegmentGenerator : SegmentGenerator
{	
	protected override void Curve()
	{
		Curve (0, false);
	}
	
	void Curve(int idx, bool split)
	{
		// After the last connection, the next index wraps to 0.
		int nidx = (idx+1)%target.connections.Count;
		
		Vector3 pA = target.connections[idx].position;
		Vector3 pB =  target.connections[nidx].position;
		
		Vector3 dir = (target.connections[idx].GetControlFor(target) - pA).normalized;
		Vector3 dirB = -(target.connections[nidx].GetControlFor(target) - pB).normalized;
		
		Vector3 intersect = Utils.FindIntersect (pA, target.connections[idx].GetControlFor(target), pB, target.connections[nidx].GetControlFor(target));
		
		float halfWidth = definition.meshWidth;
		
		// Miter vector: for unit dir and dirB with dot d, its length is 1/cos of half the angle
		// between them. Straight on, d = 1 gives dir itself. At a right angle, d = 0 gives about
		// 1.414, which widens the corner strip.
		Vector3 bisectA = (dir+dirB)/(1+Vector3.Dot(dir, dirB));
		
		// Each run stops one mitred half-width short of the intersection.
		Vector3 interStart = intersect - dir * bisectA.magnitude * halfWidth;
		Vector3 interEnd = intersect + dirB * bisectA.magnitude * halfWidth;
		
		Vector3 up = Vector3.up;
		float	v = 0.0f;
		
		Vector3 cur = pA;
		Vector3 ncur = Vector3.zero;
		
		// With n = target.segments/2, t = i/(n-1) includes both ends, so 8 segments give t = 0,
		// 1/3, 2/3, 1.
		for (int i = 0; i < target.segments/2; i++)
		{
			ncur = Vector3.Lerp (pA, interStart, (float)i / (target.segments/2-1));
			v += (ncur - cur).magnitude;
			cur = ncur;
			
			for (int j = 0; j < subMeshes.Count; j++)
			{
				subMeshes[j].AddStrip (ncur, dir, up, v * subMeshes[j].texturePerMeter, v * subMeshes[j].texturePerMeter, halfWidth, definition.meshHeight, split, null);
			}
		}
		
		Vector3 normal = Vector3.Cross (up, dir).normalized * halfWidth;
		
		Vector3 botA = interStart - normal;
		Vector3 botB = interStart + normal;
		
		Vector3 bNormal = Vector3.Cross (up, bisectA).normalized * halfWidth * bisectA.magnitude;
		
		Vector3 botC = intersect - bNormal;
		Vector3 botD = intersect + bNormal;
		
		// The inner and outer corner edges differ in length, so each side of the corner gets its
		// own V value.
		float lastV =  v + (botC - botA).magnitude;
		float dlastV = v + (botD - botB).magnitude;
		
		for (int j = 0; j < subMeshes.Count; j++)
		{
			subMeshes[j].AddStrip (intersect, bisectA.normalized, up, lastV * subMeshes[j].texturePerMeter, dlastV * subMeshes[j].texturePerMeter, halfWidth * bisectA.magnitude, definition.meshHeight, split, null);
		}
		
		// Because cur restarts at interEnd, the first step adds no length, and v continues from
		// its value at interStart.
		cur = interEnd;
		
		for (int i = 0; i < target.segments/2; i++)
		{
			ncur = Vector3.Lerp (interEnd, pB, (float)i/(target.segments/2-1));
			v += (ncur - cur).magnitude;
			cur = ncur;
			
			for (int j = 0; j < subMeshes.Count; j++)
			{
				subMeshes[j].AddStrip (ncur, dirB, up, v * subMeshes[j].texturePerMeter, v * subMeshes[j].texturePerMeter, halfWidth, definition.meshHeight, split, null);
			}
		}
		
		// Ending the strip keeps the next connection's piece from joining this one.
		if (split)
		{
			for (int j = 0; j < subMeshes.Count; j++)
			{
				subMeshes[j].EndStrip();
			}
		}
		else
		{
			foreach (SubMesh sm in subMeshes)
			{
				sm.Create (targetObject, type);
			}
		}
	}
	
	protected override void Split()
	{
		for (int i = 0; i < target.connections.Count; i++)
			Curve (i, true);
		foreach (SubMesh sm in subMeshes)
		{
			sm.Create (targetObject, type);
		}
	}
}
