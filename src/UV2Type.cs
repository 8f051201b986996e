/// <summary>
/// Secondary UV layout options, including none and storage in vertex colors.
/// </summary>
public enum UV2Type {
	noSecondaryUV,
	classicUV2,
	classicUV2InVertexColorsPlusBeast,
	beastUV2
}
