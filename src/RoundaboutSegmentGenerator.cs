/*
 * Declares a segment generator with nothing added to SegmentGenerator.
 */
using UnityEngine;

public class RoundaboutSegmentGenerator : SegmentGenerator
{	
	
}
