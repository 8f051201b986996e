/// <summary>
/// Marks a mesh as meant for graphics or for collision.
/// </summary>
public enum MeshType {
	graphic,
	collider
}
