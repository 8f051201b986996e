using UnityEngine;

/// <summary>
/// UV offsets of the frames of a sheet of columns x rows, frame 0 at the top left, read row by row.
/// </summary>
public class TextureMapper {
	int columns;
	public float width;
	public float height;

	public TextureMapper(int columns, int rows) {
		this.columns = columns;
		width = 1f / columns;
		height = 1f / rows;
	}

	public Vector2 GetOffset(int frame) {
		return new Vector2((frame % columns) * width, 1f - (frame / columns + 1) * height);
	}
}
