// Part of the player: the segment-editor scene, built from a segment file.
public static class SegmentScene
{
	public static void Build(string path)
	{
	}
}
