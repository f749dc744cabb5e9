/*
 * Describes one track segment: its name, mode, difficulty, length along x and road count.
 * Segment XML files hold it as the Segment element of a SegmentData; BaseDataSegments files each
 * segment under its mode, difficulty and road count, and the cards name the difficulties to draw.
 */

/// <summary>
/// One segment's header, serialized with XmlSerializer as part of SegmentData.
/// </summary>
public class SegmentInfo
{
    /// <summary>
    /// Simple segments make up the rounds, Relax ones are the quiet breaks a card may add, the
    /// Tutorial one opens the first runs, and Jump is the road change built in code.
    /// </summary>
    public enum ModeSegmentType
    {
        Simple,
        Relax,
        Tutorial,
        Jump
    }

    /// <summary>
    /// The grade named by the cards' segment lists and the segment files.
    /// </summary>
    public enum DifficultySegmentType
    {
        Easy
    }

    public string Name;
    public ModeSegmentType Mode;
    public DifficultySegmentType Difficulty;
    public float Length;
    public int CountRoads;
}
