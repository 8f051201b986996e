/// <summary>
/// Ground surface kinds: sand, grass, dirt and rock.
/// </summary>
public enum TerrainType {
	sand,
	grass,
	dirt,
	rock
}
