/// <summary>
/// Shape of a construction: straight, curved or roundabout.
/// </summary>
public enum ConstructionType {
	straight,
	curved,
	roundabout
}
