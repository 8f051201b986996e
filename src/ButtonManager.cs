/*
 * Keyboard and mouse navigation for IMGUI buttons, with shared styles, sounds and scale settings
 * held by one instance; any later instance destroys its GameObject in Awake. The static drawing
 * methods are called from OnGUI. Each one registers its button in a static list on Repaint events,
 * highlights the button if its name matches the keyboard selection, and plays a rollover sound on
 * entry. A button counts as pressed on a mouse click or on a selection-key release while it is
 * highlighted. Update reads the directional axes and moves the selection among the registered
 * buttons, then clears the list so the next Repaint rebuilds it. Moving the mouse drops the
 * keyboard selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake; every static helper dereferences it, so a live ButtonManager must
	/// exist before any button is drawn.
	/// </summary>
	public static ButtonManager instance = null;
	public GUIStyle buttonStyle;
	public GUIStyle smallbuttonStyle;
	
	public float scaleOver = 1.2f;
	public float scaleOut = 1.0f;
	public float rolloverTime = 0.1f;
	public KeyCode[] selectionKeys = new KeyCode[]{KeyCode.Space, KeyCode.Return};

	public float arrowScaleOver = 1.1f;
	public float arrowScaleOut = 1.0f;
	public float arrowRolloverTime = 0.1f;

	public string rollOverSound = "btn_over";
	public string clickSound = "btn_next";
	public string backClickSound = "btn_back";
	
	private ManagedClip rollOverClip;
	private ManagedClip clickClip;
	private ManagedClip backClickClip;
	public bool fullscreenScale;
	/// <summary>
	/// Name of the button the pointer or highlight is currently inside, so the rollover sound plays
	/// once on entry rather than on every OnGUI call.
	/// </summary>
	private string currentElement = string.Empty;

	/// <summary>
	/// Filled only during Repaint events and emptied at the end of Update; Select, GetClosestButton
	/// and FindIdentifier search it.
	/// </summary>
	static List<ButtonInfo>	currentButtons = new List<ButtonInfo>();
	/// <summary>
	/// Name of the keyboard-selected button, or null when none is selected; each draw call compares
	/// it with its identifier to set Master2D.highlight.
	/// </summary>
	static string activeButton = null;
	
	public static string currentHighlight
	{
		get { return activeButton; }
	}

	/// <summary>
	/// Either follows a Master2D element, so its rect tracks that element's layout, or holds a
	/// fixed rect passed in by the caller, as the image buttons do.
	/// </summary>
	struct ButtonInfo
	{
		private Element2D element;
		private Rect nonElement;
		public readonly string name;
		public Rect rect
		{
			get { return (element == null) ? nonElement : element.rect; }
		}
		public ButtonInfo( string element2DID )
		{
			nonElement = new Rect();
			name = element2DID;
			// If the lookup yields null, rect falls back to nonElement, which is an empty Rect
			// here.
			element = Master2D.GetElement2D(element2DID);
		}
		public ButtonInfo( string n, Rect r )
		{
			name = n;
			element = null;
			nonElement = r;
		}
	}
	
	/// <summary>
	/// Raw axis values from the previous Update, compared in GetInputVector so that a held key
	/// moves the selection only once.
	/// </summary>
	private Vector2 last;
		
	public Texture2D pressedTexture;
	private int oldFontSize;
	private Vector3 oldOffset;
	private int oldSmallFontSize;
	private Vector3 oldSmallOffset;

	void Awake()
	{	
		if(instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		instance = this;
	}
	
	/// <summary>
	/// A ButtonSound value not listed below leaves clip null, so nothing plays.
	/// </summary>
	public static void PlaySound( ButtonSound buttonSound )
	{
		ManagedClip clip = null;
		switch(buttonSound)
		{
		case ButtonSound.click: clip = instance.clickClip; break;
		case ButtonSound.rollover: clip = instance.rollOverClip; break;
		case ButtonSound.clickback: clip = instance.backClickClip; break;
		}
		
		if(clip != null)
			clip.PlayOnce();
	}
	
	void Start()
	{
		rollOverClip = ManagedAudio.GetClip(rollOverSound);
		clickClip = ManagedAudio.GetClip(clickSound);
		backClickClip = ManagedAudio.GetClip(backClickSound);

		// The original font sizes and content offsets are saved so Update can restore them when
		// fullscreenScale is on and the screen is 950 pixels wide or narrower.
		this.oldFontSize = buttonStyle.fontSize;
		this.oldOffset = buttonStyle.contentOffset;
		this.oldSmallFontSize = smallbuttonStyle.fontSize;
		this.oldSmallOffset = smallbuttonStyle.contentOffset;
	}
	
	static bool SelectionKey()
	{
		foreach(KeyCode key in instance.selectionKeys)
		{
			if(Event.current.keyCode == key)
				return true;
		}
		
		return false;
	}

	public static bool ToggleButton( string identifier, Texture2D texture )
	{
		// OnGUI runs once per GUI event; adding the button only on Repaint gives one entry per
		// button per frame, which Update later consumes.
		if( Event.current.type == EventType.Repaint )
			currentButtons.Add(new ButtonInfo(identifier));
		
		GUIContent scratch = new GUIContent(texture);
		
		//Highlight the button easily
		Master2D.highlight = (activeButton == identifier);
		RolloverSound(identifier);
		bool pressed = Master2D.Button(identifier, scratch, instance.scaleOver, instance.rolloverTime);
		// A keyboard press is the release (KeyUp) of any selectionKeys entry while this button is
		// the highlighted one.
		pressed |= Master2D.highlight && Event.current.type == EventType.KeyUp && SelectionKey();
		// Reset right away so the highlight does not carry over to the next control drawn.
		Master2D.highlight = false;
		
		//Play the audio properly
		ClickSound(pressed, false, ButtonType.regular);
		
		return pressed;
	}
	
	public static bool ArrowButton( string identifier )
	{
		if( Event.current.type == EventType.Repaint )
			currentButtons.Add(new ButtonInfo(identifier));
		
		//Highlight the button easily
		Master2D.highlight = (activeButton == identifier);
		RolloverSound(identifier, ButtonType.arrow);
		bool pressed = Master2D.Button(identifier, instance.arrowScaleOver, instance.arrowRolloverTime);
		pressed |= Master2D.highlight && Event.current.type == EventType.KeyUp && SelectionKey();
		Master2D.highlight = false;
		
		//Play the audio properly
		ClickSound(pressed, false, ButtonType.arrow);
		
		return pressed;
	}
	
	public static bool SmallButton(string identifier, GUIContent content)
	{
		return SmallButton(identifier, content, false, ButtonType.regular, instance.smallbuttonStyle.fontSize);
	}
	
	public static bool Button(string identifier, GUIContent content)
	{
		return Button(identifier, content, false, ButtonType.regular, instance.buttonStyle.fontSize);
	}

	public static bool Button( string backgroundID, string textID, string text)
	{
		return Button(backgroundID, textID, text, null);
	}
	
	/// <summary>
	/// Draws the background as a contentless button, then the text in the textID rect using the
	/// shared buttonStyle. The style's background, text colour, font size and offset are changed
	/// only for this label and restored afterwards, because other buttons use the same style.
	/// </summary>
	public static bool Button( string backgroundID, string textID, string text, int? fontSize)
	{
		bool pressed = Button(backgroundID, GUIContent.none);
		
		GUIStyle style = instance.buttonStyle;
		Texture2D temp = style.normal.background;
		style.normal.background = null;
		Color tempCol = style.normal.textColor;
		int tempFontSize = style.fontSize;
		
		if(fontSize.HasValue)
			style.fontSize = fontSize.Value;

		// The text takes the hover colour when the button is keyboard-selected or under the mouse;
		// the mouse y is flipped because Input.mousePosition has its origin at the bottom, while
		// GUI rects start at the top.
		if(activeButton == backgroundID || Master2D.Rectangle(backgroundID).Contains(new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
			style.normal.textColor = style.hover.textColor;
		
		Vector2 temporaryOffset = style.contentOffset;
		style.contentOffset = Vector2.zero;
		
		GUI.Label(Master2D.Rectangle(textID), text, style);
		
		style.contentOffset = temporaryOffset;
		style.fontSize = tempFontSize;

		style.normal.textColor = tempCol;
		style.normal.background = temp;
		
		return pressed;
	}

	public static bool Button(string identifier, GUIContent content, int fontSize)
	{
		return Button(identifier, content, false, ButtonType.regular, fontSize);
	}

	public static bool Button(string identifier, GUIContent content, bool isBackButton)
	{
		return Button(identifier, content, isBackButton, ButtonType.regular, instance.buttonStyle.fontSize);
	}

	public static bool Button(string identifier, GUIContent content, bool isBackButton, ButtonType buttonType, int fontSize)
	{
		//Only needed for 2DUI to make KeyboardSelection work.
		GUI.FocusControl(identifier);
		GUI.SetNextControlName( identifier );

		if( Event.current.type == EventType.Repaint )
			currentButtons.Add(new ButtonInfo(identifier));

		//Highlight the button easily
		float scale = (GUI.enabled) ? instance.scaleOver : instance.scaleOut;
		Master2D.highlight = (activeButton == identifier);
		RolloverSound(identifier, buttonType);
		GUI.FocusControl(identifier);
		
		GUIStyle style = instance.buttonStyle;
		// The shared style's font size is set for this button only and restored below.
		int tempFontSize = style.fontSize;
		style.fontSize = fontSize;
		// Scale is scaleOver while GUI.enabled and scaleOut otherwise, and it is passed to
		// Master2D together with rolloverTime.
		bool pressed = Master2D.Button(identifier, style, content, scale, instance.rolloverTime);
		style.fontSize = tempFontSize;
		pressed |= Master2D.highlight && Event.current.type == EventType.KeyUp && SelectionKey();
		Master2D.highlight = false;
		ClickSound(pressed, isBackButton, buttonType);
		
		return pressed;
	}

	public static bool SmallButton( string backgroundID, string textID, string text)
	{
		bool pressed = SmallButton(backgroundID, GUIContent.none);
		
		GUIStyle style = instance.smallbuttonStyle;
		Texture2D temp = style.normal.background;
		style.normal.background = null;
		Color tempCol = style.normal.textColor;

		if(activeButton == backgroundID || 
			Master2D.Rectangle(backgroundID).Contains(new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y )))
			style.normal.textColor = style.hover.textColor;
		
		Vector2 temporaryOffset = style.contentOffset;
		style.contentOffset = Vector2.zero;
		
		GUI.Label(Master2D.Rectangle(textID), text, style);
		
		style.contentOffset = temporaryOffset;
		style.normal.textColor = tempCol;
		style.normal.background = temp;
		
		return pressed;
	}

	public static bool SmallButton(string identifier, GUIContent content, bool isBackButton, ButtonType buttonType, int fontSize)
	{
		//Only needed for 2DUI to make KeyboardSelection work.
		GUI.FocusControl (identifier);
		GUI.SetNextControlName( identifier );
		
		if( Event.current.type == EventType.Repaint )
			currentButtons.Add(new ButtonInfo(identifier));

		//Highlight the button easily
		float scale = (GUI.enabled) ? instance.scaleOver : instance.scaleOut;
		Master2D.highlight = (activeButton == identifier);
		RolloverSound(identifier, buttonType);
		GUI.FocusControl (identifier);
		
		GUIStyle style = instance.smallbuttonStyle;
		int tempFontSize = style.fontSize;
		style.fontSize = fontSize;
		bool pressed = Master2D.Button(identifier, style, content, scale, instance.rolloverTime);
		style.fontSize = tempFontSize;
		pressed |= Master2D.highlight && Event.current.type == EventType.KeyUp && SelectionKey();
		Master2D.highlight = false;
		ClickSound(pressed, isBackButton, buttonType);
		
		return pressed;
	}
	
	public static void Tab(string identifier, GUIContent content)
	{
		GUIStyle style = instance.buttonStyle;

		Master2D.highlight = true;
		// A tab is drawn with the highlight forced on and a scale of -1f, and its press result is
		// discarded, so a tab never reports a click.
		Master2D.Button(identifier, style, content, -1f, instance.rolloverTime);
		Master2D.highlight = false;
	}

	public static void SmallTab( string backgroundID, string textID, string text)
	{
		SmallTab(backgroundID, GUIContent.none);
		
		GUIStyle style = instance.smallbuttonStyle;
		Texture2D temp = style.normal.background;
		style.normal.background = null;
		Color tempCol = style.normal.textColor;
		
		if(activeButton == backgroundID || Master2D.Rectangle(backgroundID).Contains(new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
			style.normal.textColor = style.hover.textColor;
		
		Vector2 temporaryOffset = style.contentOffset;
		style.contentOffset = Vector2.zero;
		
		GUI.Label(Master2D.Rectangle(textID), text, style);
		
		style.contentOffset = temporaryOffset;
		style.normal.textColor = tempCol;
		style.normal.background = temp;
	}

	public static void SmallTab(string identifier, GUIContent content)
	{
		GUIStyle style = instance.smallbuttonStyle;

		Master2D.highlight = true;
		Master2D.Button(identifier, style, content, -1f, instance.rolloverTime);
		Master2D.highlight = false;
	}
	
	public static bool DrawImageButton( Rect r, string keyboardSelectionIdentifier, Texture2D image )
	{
		return DrawImageButton(r, keyboardSelectionIdentifier, image, Color.white);
	}
	
	public static bool DrawImageButton( Rect r, string keyboardSelectionIdentifier, Texture2D image, Texture2D bg )
	{
		return DrawImageButton(r, keyboardSelectionIdentifier, image, bg, Color.white);
	}
	
	/// <summary>
	/// Uses the caller's rect instead of a Master2D lookup. Here only keyboard selection highlights
	/// the button, and the highlight tints it by hlcol. A press is a mouse release inside the rect
	/// while mouse input is enabled, or a selection key.
	/// </summary>
	public static bool DrawImageButton( Rect r, string keyboardSelectionIdentifier, Texture2D image, Color hlcol )
	{
		GUI.depth = 1;
		
		if( Event.current.type == EventType.Repaint )
			currentButtons.Add(new ButtonInfo(keyboardSelectionIdentifier, r));
	
		//Highlight the button easily
		Master2D.highlight = (activeButton == keyboardSelectionIdentifier);
		RolloverSound(r, keyboardSelectionIdentifier, ButtonType.regular);
		
		// GUI.color is restored after drawing so the tint does not affect later controls.
		Color backup = GUI.color;
		GUI.color *= (Master2D.highlight) ? hlcol : Color.white;
		GUI.DrawTexture( r, image );
		bool pressed =  ( r.Contains(Event.current.mousePosition) && !Master2D.disableMouse && Event.current.type == EventType.MouseUp ) 
			|| ( Master2D.highlight && Event.current.type == EventType.KeyUp && SelectionKey()  );

		GUI.color = backup;
		Master2D.highlight = false;
		
		//Play the audio properly
		ClickSound(pressed, false, ButtonType.regular);
		
		return pressed;
	}
	
	public static bool DrawImageButton( Rect r, string keyboardSelectionIdentifier, Texture2D image, Texture2D bg, Color hlcol )
	{
		GUI.depth = 1;
		
		//Add it to the list if we are not yet ready to draw
		if( Event.current.type == EventType.Repaint )
			currentButtons.Add(new ButtonInfo(keyboardSelectionIdentifier, r));
		
		//Store certain elements
		Master2D.highlight = (activeButton == keyboardSelectionIdentifier || r.Contains(Event.current.mousePosition));
		// Unlike the overload without a background, this one also highlights on mouse hover, so
		// hlcol tints both textures while the pointer is over the rect.
		RolloverSound(r, keyboardSelectionIdentifier, ButtonType.regular);
		
		Color backup = GUI.color;
		GUI.color *= (Master2D.highlight) ? hlcol : Color.white;
		GUI.DrawTexture( r, bg );
		GUI.DrawTexture( r, image );
		bool pressed =  ( r.Contains(Event.current.mousePosition) && !Master2D.disableMouse && Event.current.type == EventType.MouseUp ) 
			|| ( Master2D.highlight && Event.current.type == EventType.KeyUp && SelectionKey()  );

		GUI.color = backup;
		Master2D.highlight = false;
		
		//Play the audio properly
		ClickSound( pressed, false, ButtonType.regular );
		
		return pressed;
	}
	
	private static void ClickSound( bool pressed, bool isBackButton, ButtonType buttonType )
	{
		if( pressed )
		{
			// Back buttons play backClickClip and all others play clickClip; buttonType does not
			// change the sound.
			if( isBackButton )
				instance.backClickClip.PlayOnce();
			else
				instance.clickClip.PlayOnce();
		}
	}
	
	private static void RolloverSound( string identifier )
	{
		RolloverSound( identifier, ButtonType.regular );
	}
	
	private static void RolloverSound( string identifier, ButtonType buttonType )
	{
		RolloverSound( Master2D.Rectangle(identifier), identifier, buttonType );
	}
	
	private static void RolloverSound( Rect rect, string identifier, ButtonType buttonType )
	{
		// Entering the rect with mouse input enabled, or being highlighted, plays the sound once.
		// Leaving clears currentElement only if this button holds it, so another button's hover
		// state is left alone.
		if( (rect.Contains( Event.current.mousePosition ) && !Master2D.disableMouse) || Master2D.highlight )
		{
			if(instance.currentElement != identifier)
			{
				PlayRolloverSound();
				instance.currentElement = identifier;
			}
		}
		else if(instance.currentElement == identifier)
		{
			instance.currentElement = string.Empty;
		}
	}

	static Timer rolloverSoundTimer;
	static void PlayRolloverSound()
	{
		// The sound plays only while rolloverSoundTimer tests false; each play stores a new
		// Timer(0.5f), and the next play waits until that timer tests false again.
		if(!rolloverSoundTimer)
		{
			instance.rollOverClip.PlayOnce();
			rolloverSoundTimer = new Timer(0.5f);
		}
	}

	void Select( Vector2 dir )
	{
		// Requires activeButton to name a registered button, or curOpt.Value throws; Update
		// guarantees this by clearing unknown names and calling Select only when activeButton is
		// non-null.
		ButtonInfo? curOpt = FindIdentifier(activeButton);
		
		//Get the vector from the old name to each name in the list
		Vector2 oldCenter = Utils.Center(curOpt.Value.rect);
		Vector2 newCenter;
		
		//Vector3.Project(a, b) returns the vector of a, projected onto b
		Vector3 shadow;
		
		//Stores the projected vector that is closest to dir
		float scalar = Mathf.Infinity;
		
		//Store the best index
		string newOption = activeButton;
		
		//Check each option against this vector, given the current directional input, curInput, to change our selected button
		foreach(ButtonInfo name in currentButtons)
		{
			if(name.name == activeButton) continue; //If this one is chosen, skip it
					
			newCenter = Utils.Center(name.rect);
			
			//Look in correct direction only
			shadow = Vector3.Project((newCenter - oldCenter).normalized, (Vector3)dir);
			// Candidates behind the current button are skipped. A perpendicular or same-centre
			// candidate gets an infinite or NaN score below, which never beats the current best.
			if(Sign(Vector3.Dot(shadow, dir)) < 0) continue;

			//Get the distance from the old point to the new projection
			float dist = (newCenter-oldCenter).sqrMagnitude/shadow.sqrMagnitude; //Reinterpreting pythagorean theorem: (b/|a|)^2 + 1 = (c/|a|)^2 : factor out a^2

			//If this projection is better, use it
			if(dist < scalar)
			{
				scalar = dist;
				newOption = name.name;
			}
		}
		
		activeButton = newOption;
	}
	
	/// <summary>
	/// Unlike Mathf.Sign, which returns 1 for zero, this returns 0 for zero, and GetInputVector
	/// relies on that difference.
	/// </summary>
	float Sign(float num)
	{
		if(num < 0)
			return -1.0f;
		else if(num > 0)
			return 1.0f;
		else 
			return 0.0f;
	}
	
	//Returns a unit vector representing the directional input given to the system, with overlapping "hit boxes" making diagonal movement difficult
	Vector2 GetInputVector()
	{
		Vector2 result = Vector2.zero;
		
		/* We're going to try keyboard controls for now */
		Vector2 curInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
		
		//Select automatically by the first input
		if(Mathf.Sign(curInput.x) != Sign(last.x))
		{
			result.x = Sign(curInput.x);
		}
		
		if(Mathf.Sign(curInput.y) != Sign(last.y))
		{
			// Vertical axis input is positive for up, while GUI y grows downward.
			result.y = -Sign(curInput.y); //Invert y
		}

		last = curInput;
		
		return result;
	}
	
	void GetClosestButton()
	{
		//See which one is there first
		foreach(ButtonInfo button in currentButtons)
		{
			// Input.mousePosition has its origin at the bottom, so y is flipped to match GUI rects.
			if(button.rect.Contains(new Vector2( Input.mousePosition.x, Screen.height - Input.mousePosition.y )))
			{
				activeButton = button.name;
				return;
			}
		}
		
		// If no button is under the mouse, the first registered one is chosen; this needs a
		// non-empty list, which Update checks before calling.
		activeButton = currentButtons[0].name;
	}
	
	ButtonInfo? FindIdentifier( string s )
	{
		foreach(ButtonInfo butName in currentButtons)
		{
			if(butName.name == s)
				return butName;
		}
		
		return null;
	}
	
	bool HasIdentifier( string s )
	{
		return (FindIdentifier(s)).HasValue;
	}
	
	Vector3 lastMouse;

	void Update()
	{
		if(fullscreenScale)
		{
			// Checked on every Update: wider than 950 pixels, both styles get font size 30 and a
			// content y offset of -10; otherwise the values saved in Start are restored.
			if(Screen.width > 950) 
			{
				buttonStyle.fontSize = 30;
				smallbuttonStyle.fontSize = 30;
				Vector2 temp = buttonStyle.contentOffset;
				temp.y = -10;
				buttonStyle.contentOffset = temp;
				smallbuttonStyle.contentOffset = temp;
			}
			else
			{
				buttonStyle.fontSize = oldFontSize;
				buttonStyle.contentOffset = oldOffset;

				smallbuttonStyle.fontSize = oldSmallFontSize;
				smallbuttonStyle.contentOffset = oldSmallOffset;
			}
		}
		
		if(currentButtons.Count > 0)
		{
			// The selection is dropped when it no longer names a registered button, or when the
			// mouse has moved more than one pixel (squared distance over 1) since the last Update,
			// which hands control back to the mouse.
			if(!HasIdentifier(activeButton) || (Input.mousePosition-lastMouse).sqrMagnitude > 1.0f)
			{
				Master2D.disableMouse = false;
				activeButton = null;
			}
			
			lastMouse = Input.mousePosition;
			
			//Grab a directional key input & set it up appropriately
			Vector2 curInput = GetInputVector();
			
			//Make sure we have an input
			if(curInput.sqrMagnitude > 0.5f)
			{
				// Stops mouse hover from counting as rollover or clicks on image buttons until the
				// mouse moves again.
				Master2D.disableMouse = true;
				
				//If nothing is selected yet, select the button under the mouse or the first one
				if( activeButton == null )
				{
					GetClosestButton();
				}
				//Otherwise check and see which action managed to get called
				else
				{
					Select( curInput.normalized );
				}
			}
			
			// The list is cleared only when it was non-empty, after navigation has used it; the
			// next Repaint refills it.
			currentButtons.Clear();
		}
	}
}
