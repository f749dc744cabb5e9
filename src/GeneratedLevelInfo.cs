/*
 * Holds the output of level generation: the ordered list of segments with cards, the last round
 * stage, and a difficulty that starts as Casual while the other two fields stay null until
 * assigned.
 */
using System.Collections.Generic;

public class GeneratedLevelInfo
{
    public List<SegmetWithCard> sequenceSegmentsWithCards;
    public StageElementOfRoundInfo lastRound;

    public CardInfo.DifficultyCardType Difficulty;

    public GeneratedLevelInfo()
    {
        Difficulty = CardInfo.DifficultyCardType.Casual;        
    }
}
