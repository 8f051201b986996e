/// <summary>
/// Tip ordering, either random or with level tips first.
/// </summary>
public enum TipSorting {
	random,
	levelTipsFirst
}
