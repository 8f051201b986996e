/// <summary>
/// GUI element kinds that a style applies to, from images to identifiers.
/// </summary>
public enum StyleType {
	image, 
	button, 
	toggle, 
	textField, 
	textArea, 
	box, 
	label, 
	identifier
}
