/*
 * Builds a level as an ordered list of segment-and-card entries. Init loads the segment and card
 * data, fills a pool of 128 reusable entries, and prepares a jump entry and a tutorial entry; it
 * must run before GenerateLevel. GenerateLevel reads the editor difficulty, prepends the tutorial
 * until the saved best distance passes it, then appends the entries of every round. Each round
 * picks a road count, inserts a jump after the previous round, and draws cards that avoid
 * repeating the last one. Each of a card's segment difficulties becomes a segment, sometimes with
 * a relax segment in the middle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseDataLevel : MonoBehaviour
{
    #region Constant (1) 


    // Private Constant (1) 

    private const int MaxCapasitySegmetWithCard = 128;

    #endregion Constant 


    #region Fields (13) 

    public BaseDataSegments bdSegments;
    public BaseDataCards bdCards;

    /// <summary>
    /// The last card and segment chosen. GenerateLevel resets both, and they carry across rounds so
    /// that consecutive picks avoid repeats.
    /// </summary>
    private CardInfo _lastCard;
    private SegmentData _lastSegment;

    /// <summary>
    /// A shared jump entry. The same object can appear several times in one level.
    /// </summary>
    private SegmetWithCard _jumpSegment;
    private SegmetWithCard _tutorialSegment;
    private GeneratedLevelInfo _levelInfo;
    private List<SegmetWithCard> _segmentsWithCards;
    /// <summary>
    /// A reused list returned inside _levelInfo. Each GenerateLevel clears it, so a level returned
    /// earlier shows the new contents.
    /// </summary>
    private List<SegmetWithCard> _levelSegmentsWithCards;

    private SegmetWithCard[] _poolSegmetsWithCard;
    private int _poolIndex;

    private SaveData _saveData;
    #endregion Fields 


    #region Public Methods (2) 

    public void Init()
    {
        _saveData = SimpleSingelton<SaveDataFile>.Instance.Data;

        _poolSegmetsWithCard = new SegmetWithCard[MaxCapasitySegmetWithCard];
        _poolIndex = 0;
        for (int i = 0; i < MaxCapasitySegmetWithCard; i++)
        {
            _poolSegmetsWithCard[i] = new SegmetWithCard(null, null, 4);
        }

        _levelInfo = new GeneratedLevelInfo();
        _segmentsWithCards = new List<SegmetWithCard>(MaxCapasitySegmetWithCard);
        _levelSegmentsWithCards = new List<SegmetWithCard>(MaxCapasitySegmetWithCard);

        SegmentInfo segmentInfo = new SegmentInfo()
        {
            Name = "Jump",
            Mode = SegmentInfo.ModeSegmentType.Jump,
            Length = 9,
        };

        // The jump entry has no card and a speed of 4, and its segment is built in code rather
        // than loaded.
        _jumpSegment = new SegmetWithCard(new SegmentData(segmentInfo, null), null, 4);

        bdSegments.Init();
        bdCards.Init();

        CardInfo cardInfo = new CardInfo(CardInfo.DifficultyCardType.Midcore, 0, 0, 0, null, 1, 1, 1, 0, 0);

        // The tutorial uses the Easy three-road Tutorial segment. GetSegment throws if no such
        // segment was loaded.
        SegmentData tutorialSegment = bdSegments.GetSegment(SegmentInfo.ModeSegmentType.Tutorial, SegmentInfo.DifficultySegmentType.Easy, 3);
        _tutorialSegment = new SegmetWithCard(tutorialSegment, cardInfo, 4);
    }

    public IEnumerator Setup()
    {
        yield return null;
    }
    #endregion Public Methods 

    public bool isTutorialComplete {
        get
        {
            // The tutorial counts as done once the saved best distance, truncated to int, exceeds
            // the tutorial length minus the hero's start X. For example, length 100 and start 10
            // need a best distance of at least 91.
            return (int)_saveData.BestDistance > (_tutorialSegment.SegmentData.Segment.Length - SimpleSingelton<BalanceData>.Instance.HeroBody.StartPositionX);
        }
    }

    #region Private Methods (3) 

    public GeneratedLevelInfo GenerateLevel()
    {
        CardInfo.DifficultyCardType difficulty = bdCards.GetEditorDifficulty();
        _levelInfo.Difficulty = difficulty;
        StageElementOfRoundInfo[] stage = bdCards.GetRounds(difficulty);
        // An empty stage array only logs here; the read of the last round below then throws.
        if (stage.Length == 0)
        {
            Debug.LogErrorFormat("Нет не одного element в Round AllCards: {0}", difficulty);
        }
		_lastCard = null;
        _lastSegment = null;
        _levelSegmentsWithCards.Clear();

        if (!isTutorialComplete)
        {
            // The tutorial runs at the first round's speed.
            _tutorialSegment.SpeedHeroX = stage[0].Velocity;
            _levelSegmentsWithCards.Add(_tutorialSegment);
        }
        // Points the level at the reused list, so the rounds are appended after any tutorial
        // entry.
        _levelInfo.sequenceSegmentsWithCards = _levelSegmentsWithCards;
        for (int i = 0; i < stage.Length; i++)
        {
            // AddRange copies the entries now, because the list returned for a round is cleared
            // and refilled by the next call.
            _levelInfo.sequenceSegmentsWithCards.AddRange(GetSegmentsWithCardsFromRound(stage[i], difficulty));
        }
        _levelInfo.lastRound = stage[stage.Length - 1];
        return _levelInfo;
    }
    public List<SegmetWithCard> GetSegmentsWithCardsFromRound(StageElementOfRoundInfo stageOfRound, CardInfo.DifficultyCardType difficulty)
    {
        int tries; int cardTries; int roadIndex;

        CardInfo card = null;
        SegmentData segment = null;
        _segmentsWithCards.Clear();
        // Picks one of the round's allowed road counts at random. Every segment of this round uses
        // that count.
        roadIndex = UnityEngine.Random.Range(0, stageOfRound.SelectedRoads.Count);
        SegmentInfo.DifficultySegmentType
            dificultySegment;
            
        int countRoads = stageOfRound.SelectedRoads[roadIndex];
            
        if (_lastSegment != null)
        {

             tries = 0;
            // Up to five redraws try to move away from the previous segment's road count. A round
            // whose only choice matches keeps that count.
            while (countRoads == _lastSegment.Segment.CountRoads && tries < 5)
            {
                tries++;
                roadIndex = UnityEngine.Random.Range(0, stageOfRound.SelectedRoads.Count);
                countRoads = stageOfRound.SelectedRoads[roadIndex];
            }
            // A jump entry separates this round from the previous one whenever a segment was
            // placed before it. The tutorial does not count, because it does not set _lastSegment.
            _segmentsWithCards.Add(_jumpSegment);
        }

        {
            int countElements = stageOfRound.CountCards;
            bool isRelax;
            for (int i = 0; i < countElements; i++)
            {
                card = bdCards.GetCard(difficulty, stageOfRound.ElementStage);
                cardTries = 0;
                // Up to five redraws avoid repeating the previous card, compared by the ID set in
                // BaseDataCards.Init.
                while (_lastCard != null && card.ID == _lastCard.ID && cardTries < 5)
                {
                    cardTries++;
                    card = bdCards.GetCard(difficulty, stageOfRound.ElementStage);
                }
                _lastCard = card;
                float randomHit = UnityEngine.Random.value;

                // For example, a card with Relax 0.3 adds a relax segment when the random value is
                // at most 0.3, about 30% of the time. Relax 0 never adds one.
                isRelax = card.Relax > 0 && card.Relax >= randomHit;

                int segmentLength = card.Segments.Length;
                // The middle index of the card's segments: 5 segments give 2, and 4 segments also
                // give 2. A relax segment follows the segment at that index.
                int relaxIndex = segmentLength / 2;
                for (int segmentID = 0; segmentID < segmentLength; segmentID++)
                {
                    dificultySegment = card.Segments[segmentID];
                    //дорожки
                    segment = bdSegments.GetSegment(SegmentInfo.ModeSegmentType.Simple, dificultySegment, countRoads);
                    tries = 0;
                    // The same five-redraw check avoids repeating the previous segment by ID,
                    // including across the boundary between rounds.
                    while (_lastSegment != null && segment.ID == _lastSegment.ID && tries < 5)
                    {
                        tries++;
                        segment = bdSegments.GetSegment(SegmentInfo.ModeSegmentType.Simple, dificultySegment, countRoads);
                    }
                    _lastSegment = segment;
                    _segmentsWithCards.Add(GetSegmetWithCard(segment, card, stageOfRound.Velocity));

                    if (isRelax && segmentID == relaxIndex)
                    {
                        segment = bdSegments.GetSegment(SegmentInfo.ModeSegmentType.Relax, SegmentInfo.DifficultySegmentType.Easy, countRoads);
                        _segmentsWithCards.Add(GetSegmetWithCard(segment, card, stageOfRound.Velocity));
                    }
                }
            }
        }
        // Returns the shared list, which is valid only until the next call.
        return _segmentsWithCards;
    }

    private SegmetWithCard GetSegmetWithCard(SegmentData segment, CardInfo card, float speedHeroX)
    {
        // The index advances before the read, so slot 0 is first handed out only after a wrap.
        _poolIndex++;
        if (_poolIndex >= MaxCapasitySegmetWithCard)
        {
            _poolIndex = 0;
        }
        SegmetWithCard output = _poolSegmetsWithCard[_poolIndex];
        output.SegmentData = segment;
        output.Card = card;
        output.SpeedHeroX = speedHeroX;
        return output;
    }
    #endregion Private Methods 
}
