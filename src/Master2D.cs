using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The 2D layout: every enabled Element2D by its name, and the drawing and buttons made on them.
/// </summary>
public static class Master2D
{
	/// <summary>
	/// Draws the next button as if the mouse were over it (keyboard selection).
	/// </summary>
	public static bool highlight;
	
	/// <summary>
	/// Set while the keyboard drives the selection; the mouse then hovers nothing.
	/// </summary>
	public static bool disableMouse;
	
	static Dictionary<string, Element2D> elements = new Dictionary<string, Element2D>();
	static List<MonoBehaviour> subscribers = new List<MonoBehaviour>();
	static int width, height;
	
	internal static void Register( Element2D e )
	{
		elements[e.name] = e;
	}
	
	internal static void Unregister( Element2D e )
	{
		Element2D known;
		if( elements.TryGetValue(e.name, out known) && (object)known == e )
			elements.Remove(e.name);
	}
	
	/// <summary>
	/// Subscribers get "OnResolutionChanged" when the screen size changes.
	/// </summary>
	public static void SubscribeToResolutionUpdates( MonoBehaviour subscriber )
	{
		subscribers.Add(subscriber);
	}
	
	public static Element2D GetElement2D( string id )
	{
		if( Screen.width != width || Screen.height != height )
		{
			width = Screen.width;
			height = Screen.height;
			subscribers.RemoveAll(s => s == null);
			foreach( MonoBehaviour s in subscribers.ToArray() )
				s.SendMessage("OnResolutionChanged", SendMessageOptions.DontRequireReceiver);
		}
		Element2D e;
		elements.TryGetValue(id, out e);
		return e;
	}
	
	public static bool HasElement2D( string id )
	{
		return GetElement2D(id) != null;
	}
	
	public static Rect Rectangle( string id )
	{
		return GetElement2D(id).rect;
	}
	
	/// <summary>
	/// One cell of the element's grid.
	/// </summary>
	public static Rect Rectangle( string id, int column, int row )
	{
		Element2D e = GetElement2D(id);
		Rect r = e.rect;
		r.width /= e.columns;
		r.height /= e.rows;
		r.x += column*r.width;
		r.y += row*r.height;
		return r;
	}
	
	public static int GetRowCount( string id )
	{
		return GetElement2D(id).rows;
	}
	
	public static GUIStyle Style( string id, int column, int row )
	{
		return GetElement2D(id).style;
	}
	
	public static GUIContent Content( string id )
	{
		return GetElement2D(id).content;
	}
	
	/// <summary>
	/// Draws the element's content in its style, turned by its rotation.
	/// </summary>
	public static void Image( string id )
	{
		Element2D e = GetElement2D(id);
		Matrix4x4 m = GUI.matrix;
		if( e.rotation.type != PivotType.none && e.rotation.angle != 0.0f )
		{
			// fixedAlign puts the pivot in the element's rect, freeAlign in the screen's.
			Rect context = (e.rotation.type == PivotType.fixedAlign) ? e.rect : new Rect(0, 0, Screen.width, Screen.height);
			GUIUtility.RotateAroundPivot(e.rotation.angle, Aspect.TransformFromRect(e.rotation.pivot, context));
		}
		GUI.Label(e.rect, e.content, e.style);
		GUI.matrix = m;
	}
	
	public static void TextWithOutline( Rect r, string text, GUIStyle style, Color outlineColor, params Vector2[] offsets )
	{
		Color c = style.normal.textColor;
		style.normal.textColor = outlineColor;
		foreach( Vector2 o in offsets )
			GUI.Label(new Rect(r.x + o.x, r.y + o.y, r.width, r.height), text, style);
		style.normal.textColor = c;
		GUI.Label(r, text, style);
	}
	
	public static void TextWithDropShadow( Rect r, string text, GUIStyle style, Color shadowColor, Vector2 offset )
	{
		TextWithOutline(r, text, style, shadowColor, offset);
	}
	
	public static bool Button( string id, float scale, float rolloverTime )
	{
		return Button(id, Content(id), scale, rolloverTime);
	}
	
	public static bool Button( string id, GUIContent content, float scale, float rolloverTime )
	{
		return Button(id, Style(id, 0, 0), content, scale, rolloverTime);
	}
	
	public static bool Button( string id, GUIStyle style, GUIContent content, float scale, float rolloverTime )
	{
		return Press(id, style, content, scale, rolloverTime, false);
	}
	
	/// <summary>
	/// True on the press and every frame the button is held.
	/// </summary>
	public static bool RepeatButton( string id, float scale, float rolloverTime )
	{
		return Press(id, Style(id, 0, 0), Content(id), scale, rolloverTime, true);
	}
	
	/// <summary>
	/// A button on the element that grows towards scale over rolloverTime while the mouse is over it or
	/// it is highlighted, and shrinks back after. A negative scale keeps its size.
	/// </summary>
	static bool Press( string id, GUIStyle style, GUIContent content, float scale, float rolloverTime, bool repeat )
	{
		Element2D e = GetElement2D(id);
		Rect r = e.rect;
		bool over = highlight || (!disableMouse && r.Contains(Event.current.mousePosition));
		if( Event.current.type == EventType.Repaint )
			e.rollover = Mathf.MoveTowards(e.rollover, over ? 1.0f : 0.0f, (rolloverTime > 0.0f) ? Time.deltaTime/rolloverTime : 1.0f);
		
		Matrix4x4 m = GUI.matrix;
		if( scale > 0.0f )
			GUIUtility.ScaleAroundPivot(Vector2.one*Mathf.Lerp(1.0f, scale, e.rollover), r.center);
		bool pressed = repeat ? GUI.RepeatButton(r, content, style) : GUI.Button(r, content, style);
		GUI.matrix = m;
		return pressed;
	}
}
