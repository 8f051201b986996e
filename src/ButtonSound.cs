/// <summary>
/// Kinds of button sound: click, rollover and clickback.
/// </summary>
public enum ButtonSound {
	click, 
	rollover, 
	clickback
}
