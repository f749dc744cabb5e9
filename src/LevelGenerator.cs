/*
 * Supplies the stream of segments, each with its card, that the level is built from. CreateLevel
 * fills the list either with the editor's single segment or with a generated level, and returns
 * the lane count of the first segment. GetNextSegment then walks the list; once it runs out, it
 * fetches the next batch for a generated level or starts the same list again in segment-editor
 * mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    [SerializeField] private BaseDataLevel _baseDataLevel;

    private List<SegmetWithCard> _segmentsWithCards;
    private int _indexSegment = 0;

    private GeneratedLevelInfo _info;

    public int CreateLevel()
    {
        _info = null;
        // Starts before the first entry so that the first GetNextSegment returns index 0.
        _indexSegment = -1;
        if (GameEditorController.TypeWorld == GameEditorController.WorldType.Segment)
        {
            _segmentsWithCards = new List<SegmetWithCard>(1);
            CardInfo tempCard = new CardInfo(CardInfo.DifficultyCardType.Midcore, 0, 0, 0, new SegmentInfo.DifficultySegmentType[1], 1, 1, 1, 0, 0);
            _segmentsWithCards.Add(new SegmetWithCard(GameEditorController.CurrentSegment, tempCard, 4));
        }
        else
        {
            _info = _baseDataLevel.GenerateLevel();
            _segmentsWithCards = _info.sequenceSegmentsWithCards;
        }

        // Three lanes is the fallback when the first entry is null.
        int countRoads = 3;
        if (_segmentsWithCards[0] != null)
        {
            countRoads = _segmentsWithCards[0].SegmentData.Segment.CountRoads;
        }
        return countRoads;
    }

    public SegmetWithCard GetNextSegment()
    {
        _indexSegment++;
        if (_indexSegment < _segmentsWithCards.Count)
        {
            return _segmentsWithCards[_indexSegment];
        }
        if (_info != null)
        {
            _segmentsWithCards = _baseDataLevel.GetSegmentsWithCardsFromRound(_info.lastRound, _info.Difficulty);
        }
        _indexSegment = 0;
        return _segmentsWithCards[_indexSegment];
    }
}
