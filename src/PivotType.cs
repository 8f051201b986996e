/// <summary>
/// Pivot handling: none, fixed alignment or free alignment.
/// </summary>
public enum PivotType {
	none, 
	fixedAlign, 
	freeAlign
}
