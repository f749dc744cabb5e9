/*
 * A mutable entry pairing a track segment with its card and the hero's X speed. BaseDataLevel
 * pools these entries and overwrites their fields for reuse.
 */
using UnityEngine;

public class SegmetWithCard
{
    #region Fields (3) 

    public SegmentData SegmentData;
    public CardInfo Card;
    public float SpeedHeroX;

    #endregion Fields 


    #region Constructors (1) 

    public SegmetWithCard(SegmentData segment, CardInfo card, float speedHeroX)
    {
        this.SegmentData = segment;
        this.Card = card;
        this.SpeedHeroX = speedHeroX;
    }

    #endregion Constructors 
}
