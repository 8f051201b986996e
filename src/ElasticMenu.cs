using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A menu of icon buttons on the cells of an Element2D's grid (row by row). The selected button springs
/// to a larger size; a click on another selects it.
/// </summary>
public class ElasticMenu : MonoBehaviour
{
	[Serializable]
	public class MenuButton
	{
		public Texture2D icon;
		public Texture2D bg;
		internal float scale = 1.0f, speed;
	}
	
	public string element2DName = "ELASTIC_MENU";
	public float selectedScale = 1.2f;
	public float stiffness = 300.0f;
	public float damping = 15.0f;
	public int selection;
	public List<MenuButton> buttons = new List<MenuButton>();
	
	public void Clear()
	{
		buttons.Clear();
	}
	
	public void AddButton( Texture2D icon, Texture2D bg )
	{
		MenuButton b = new MenuButton();
		b.icon = icon;
		b.bg = bg;
		buttons.Add(b);
	}
	
	void Update()
	{
		for( int i = 0; i < buttons.Count; i++ )
		{
			MenuButton b = buttons[i];
			float target = (i == selection) ? selectedScale : 1.0f;
			b.speed += (stiffness*(target - b.scale) - damping*b.speed)*Time.deltaTime;
			b.scale += b.speed*Time.deltaTime;
		}
	}
	
	void OnGUI()
	{
		int columns = Master2D.GetElement2D(element2DName).columns;
		for( int i = 0; i < buttons.Count; i++ )
		{
			Rect r = Master2D.Rectangle(element2DName, i%columns, i/columns);
			Matrix4x4 m = GUI.matrix;
			GUIUtility.ScaleAroundPivot(Vector2.one*buttons[i].scale, r.center);
			GUI.DrawTexture(r, buttons[i].bg);
			if( GUI.Toggle(r, i == selection, new GUIContent(buttons[i].icon), GUIStyle.none) && i != selection )
				selection = i;
			GUI.matrix = m;
		}
	}
}
