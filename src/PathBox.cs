using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Determines a bounding box for any <see cref="CurveObject"/>.
/// </summary>
[ExecuteInEditMode]
public class PathBox : MonoBehaviour {
	public Bounds bbx;
	
	/// <summary>
	/// Starts from an empty box so the bounds cover only the curve's control points. Because of
	/// ExecuteInEditMode this also runs in the editor.
	/// </summary>
	void Awake() {
		bbx = Utils.GetEmptyBox();
		List<CurveControlPoint> points = GetComponent<CurveObject>().points;
		foreach(CurveControlPoint ccp in points) {
			bbx.Encapsulate(ccp.position);
		}
	}
}
