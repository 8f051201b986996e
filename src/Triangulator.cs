/*
 * Triangulates a simple polygon by ear clipping and returns vertex indices in threes. The sign of
 * the shoelace area sets the order of the working index list V so that it runs counter-clockwise.
 * The loop walks consecutive triples in V, and Snip accepts a triple when it is a convex corner
 * with no other remaining vertex inside. An accepted triple is added to the output and its middle
 * vertex is removed from V. If no ear is found within 2*nv tries, which happens with degenerate or
 * self-crossing input, the partial result is returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class Triangulator
{
	private List<Vector2> m_points = new List<Vector2>();
	
	public Triangulator(Vector2[] points) {
		m_points = new List<Vector2>(points);
	}
	
	public int[] Triangulate()
	{
		List<int> indices = new List<int>();
		
		int n = m_points.Count;
		if (n < 3)
			return indices.ToArray();
		
		int[] V = new int[n];
		// The points (0,0),(1,0),(1,1),(0,1) give an area of +1, so they keep their own order; the
		// reverse order gives -1 and is flipped.
		if (Area() > 0) {
			for (int v = 0; v < n; v++)
				V[v] = v;
		}
		else {
			for (int v = 0; v < n; v++)
				V[v] = (n - 1) - v;
		}
		
		int nv = n;
		int count = 2 * nv;
		int m=0;
		for(int v=nv-1; nv>2; ) {
			// The budget resets to 2*nv after each ear, so this only runs out when a whole lap
			// finds no ear.
			if ((count--) <= 0) 
				return indices.ToArray();
			
			int u = v; 
			if (nv <= u) 
				u = 0;
			v = u+1; 
			if (nv <= v) 
				v = 0;
			int w = v+1; 
			if (nv <= w) 
				w = 0;
			
			if (Snip(u, v, w, nv, V)) {
				int a,b,c,s,t;
				a = V[u]; 
				b = V[v]; 
				c = V[w];
				indices.Add(a);
				indices.Add(b);
				indices.Add(c);
				m++;
				// Shifting the entries left removes the ear's middle vertex from V.
				for(s=v,t=v+1;t<nv;s++,t++) 
					V[s] = V[t]; 
				nv--;
				count = 2 * nv;
			}
		}
		
		// Reversing the list turns each counter-clockwise triangle into clockwise order.
		indices.Reverse();
		return indices.ToArray();
	}
	
	private float Area ()
	{
		int n = m_points.Count;
		float A = 0.0f;
		for(int p=n-1,q=0; q<n; p=q++)
		{
			Vector2 pval = m_points[p];
			Vector2 qval = m_points[q];
			A += pval.x * qval.y - qval.x * pval.y;
		}
		return (A * 0.5f);
	}
	
	private bool Snip (int u, int v, int w, int n, int[] V)
	{
		int p;
		Vector2 A = m_points[V[u]];
		Vector2 B = m_points[V[v]];
		Vector2 C = m_points[V[w]];
		// A cross product below epsilon means the corner is reflex or collinear, so it cannot be
		// an ear.
		if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
			return false;
		for (p = 0; p < n; p++)
		{
			if ((p == u) || (p == v) || (p == w)) 
				continue;
			Vector2 P = m_points[V[p]];
			if (InsideTriangle(A, B, C, P)) 
				return false;
		}
		
		return true;
	}
	
	private bool InsideTriangle (Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	{
		float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
		float cCROSSap, bCROSScp, aCROSSbp;
		
		ax = C.x - B.x; 
		ay = C.y - B.y;
		bx = A.x - C.x; 
		by = A.y - C.y;
		cx = B.x - A.x; 
		cy = B.y - A.y;
		apx= P.x - A.x; 
		apy= P.y - A.y;
		bpx= P.x - B.x; 
		bpy= P.y - B.y;
		cpx= P.x - C.x; 
		cpy= P.y - C.y;
		
		aCROSSbp = ax*bpy - ay*bpx;
		cCROSSap = cx*apy - cy*apx;
		bCROSScp = bx*cpy - by*cpx;
		
		// The comparisons use >=, so a point on an edge counts as inside and blocks the ear.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}
}
