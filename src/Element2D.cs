using UnityEngine;

/// <summary>
/// A named rectangle of the 2D layout; the object's name is its id. The rect is given at a reference
/// resolution and laid out on the screen through its Aspect. It holds the content and style to draw, a
/// rotation, and a grid of columns and rows for tables.
/// </summary>
public class Element2D : MonoBehaviour
{
	public Rect referenceRect;
	public Vector2 referenceResolution = new Vector2(950, 500);
	public Aspect aspect = new Aspect();
	public RotationSettings rotation = new RotationSettings();
	public GUIContent content = new GUIContent();
	public GUIStyle style = new GUIStyle();
	public int columns = 1;
	public int rows = 1;
	
	/// <summary>
	/// How far a button on this element has grown towards its rollover scale, from 0 to 1.
	/// </summary>
	internal float rollover;
	
	/// <summary>
	/// The rect on the current screen.
	/// </summary>
	public Rect rect
	{
		get
		{
			return aspect.ConvertRectToNewContext( referenceRect, new Rect(0, 0, referenceResolution.x, referenceResolution.y),
				new Rect(0, 0, Screen.width, Screen.height) );
		}
	}
	
	void OnEnable()
	{
		Master2D.Register(this);
	}
	
	void OnDisable()
	{
		Master2D.Unregister(this);
	}
}
