/*
 * Describes a track segment and places its Start and Finish markers. Align puts the segment at the
 * origin, puts the markers at x 0 and x Length, sizes them to CountRoads, and stores both values
 * in statics for other code. In play mode, Start hands the current hierarchy's segment data to the
 * editor controller and loads the "World" scene.
 */
using UnityEngine;

[SelectionBase]
public class SegmentElement : MonoBehaviour
{
    public const int MinCountRoads = 2,
        MaxCountRoads = 5;
    public const float MinLength = 1, 
        MaxLength = 100;
    /// <summary>
    /// Hold the values from the latest Align call and are shared by all instances.
    /// </summary>
    public static float GlobalLength;
    public static float GlobalCountRoads;

    public SegmentInfo.ModeSegmentType Mode;
    public SegmentInfo.DifficultySegmentType Difficulty;
    public float Length;
    public int CountRoads;

    private Transform _startTrans;
    private Transform _finishTrans;

    private bool _isInit;

    private void Start()
    {
        GameEditorController.TypeWorld = GameEditorController.WorldType.Segment;

        var manager = new HierarchyController();
        GameEditorController.CurrentSegment = manager.GetSegmentData();
        Application.LoadLevel("World");
    }

	public void Init ()
	{
        // The marker lookups happen only once; later Align calls reuse them.
        if (_isInit)
            return;
        
        _startTrans = gameObject.transform.FindChild("Start");
        _finishTrans = gameObject.transform.FindChild("Finish");

        _isInit = true;
	}
	
    public void Align()
    {
        Init();

        transform.localPosition = Vector3.zero;

        AlignTarns(_startTrans, 0);
        AlignTarns(_finishTrans, Length);

        GlobalLength = Length;
        GlobalCountRoads = CountRoads;
    }
    
    void AlignTarns(Transform trans, float x)
    {
        trans.localScale = new Vector3(1, CountRoads, 1);
        // Each marker is CountRoads tall with its centre at half that, so with 4 roads its scale y
        // is 4 and its position y is 2.
        trans.localPosition = new Vector3(x, CountRoads * 0.5f, 0);
    }
}
