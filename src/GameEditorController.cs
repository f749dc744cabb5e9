/// <summary>
/// Static state that survives scene loads: CustomZone writes TypeWorld and CurrentCustomZone here
/// before loading World. TypeWorld defaults to Level, and the way-count bounds are 2 to 5.
/// </summary>
public class GameEditorController
{
    public const string GameWorldScene = "World";
    public const string MainMenuScene = "MainMenu";
    public const int MinCountWays = 2;
    public const int MaxCountWays = 5;
    public enum WorldType {Segment,CustomZone, Level,Build }
    private const double IntervalTimeAlign = 1.5;
    private static double TimeToAlign;
    private static HierarchyController Hierarchy;
    public static WorldType TypeWorld = WorldType.Level;
    private static bool IsStartCurrentScene;
    public static SegmentData CurrentSegment;
    public static UnityEngine.TextAsset[]  CurrentCustomZone;
    public static string[] IgnoreScenes;
}
