/// <summary>
/// Collider kind to use: mesh collider, box collider or none.
/// </summary>
public enum ColliderType {
	meshCollider, 
	boxCollider, 
	noCollider
}
