/*
 * Inspector-edited difficulty card that packs its tuning values into a CardInfo.
 */
using UnityEngine;

public class CardElement : MonoBehaviour
{
    public CardInfo.DifficultyCardType Difficulty;
    public int Element;
    [Range(0.0f, 1.0f)]
    public float Tunnel;
    [Range(0.0f, 1.0f)]
    public float Relax;
    public float FireballWait;
    public float ShieldWait;

    [Range(0.0f, 1.0f)]
    public float Coins;
    [Range(0.0f, 1.0f)]
    public float Fireball;
    [Range(0.0f, 1.0f)]
    public float Shield;

    public SegmentInfo.DifficultySegmentType[] Segments;
    public CardInfo GetInfo()
    {
        // Arguments follow the constructor's order, not the field order here, so keep both lists
        // in step when adding a field.
        return new CardInfo(Difficulty, Element, Tunnel, Relax, Segments, Coins, Fireball, Shield, FireballWait, ShieldWait);
    }
}
