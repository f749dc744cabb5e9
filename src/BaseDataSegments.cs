/*
 * Loads segment definitions from XML text assets into lists keyed by mode, difficulty and road
 * count, and hands them out in shuffled order. Init gives each segment a sequential ID, shuffles
 * every list and starts a cursor at 0 for each key. GetSegment returns the entry at the cursor and
 * reshuffles once every entry has been used, so each segment of a key appears once per pass.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseDataSegments : MonoBehaviour
{
    #region Fields (3) 

    public TextAsset[] SegmentsXML;

    private Dictionary<string, List<SegmentData>> _tableSegments;
    private Dictionary<string, int> _tableSegmentCursors;

    #endregion Fields 



    #region Public Methods (1) 

    public void Init()
    {
       
        TextAsset txtAssetXMLSegment;
        SegmentData segmentXML;
        string key;
        int id = 0;
        _tableSegments = new Dictionary<string, List<SegmentData>>();
        _tableSegmentCursors = new Dictionary<string, int>();
        for (int i = 0; i < SegmentsXML.Length; i++)
        {
            txtAssetXMLSegment = SegmentsXML[i];
            // Each asset holds one SegmentData. Its own Mode, Difficulty and CountRoads decide its
            // bucket.
            segmentXML = MainSerializator.Deserialize<SegmentData>(txtAssetXMLSegment.text);
            key = GetKey(segmentXML.Segment.Mode, segmentXML.Segment.Difficulty, segmentXML.Segment.CountRoads);
            if (!_tableSegments.ContainsKey(key))
            {
                _tableSegments.Add(key, new List<SegmentData>(32));
                _tableSegmentCursors.Add(key, 0);
            }
            // IDs are unique across all buckets. BaseDataLevel uses them to avoid placing the same
            // segment twice in a row.
            segmentXML.ID = id++;
            _tableSegments[key].Add(segmentXML);
        }
		foreach (var item in _tableSegments) {
            item.Value.Shuffle();
        }
    }

    #endregion Public Methods 


    #region Private Methods (2) 

    private string GetKey(SegmentInfo.ModeSegmentType mode, SegmentInfo.DifficultySegmentType difficulty, int countRoads)
    {
        // For example, Simple, Easy and 3 roads give "Simple_Easy_3".
        return string.Format("{0}_{1}_{2}", mode.ToString(), difficulty.ToString(), countRoads.ToString());
    }

    public SegmentData GetSegment(SegmentInfo.ModeSegmentType mode, SegmentInfo.DifficultySegmentType difficulty, int countRoads)
    {
        string key = GetKey(mode, difficulty, countRoads);
        // A combination with no loaded segment has no key, so this lookup throws.
        List<SegmentData> segments = _tableSegments[key];
        int cursor = _tableSegmentCursors[key];
        // With 3 segments, the cursor returns indices 0, 1 and 2, then reshuffles and starts again
        // at 0.
        if (cursor >= segments.Count)
        {
            segments.Shuffle();
            cursor = 0;
        }
        _tableSegmentCursors[key] = cursor + 1;

        return segments[cursor];
    }
    #endregion Private Methods 
}
