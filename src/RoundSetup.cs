/*
 * Holds stage lists for casual, midcore and hardcore rounds and the difficulty to start in,
 * Midcore unless changed.
 */
using UnityEngine;

public class RoundSetup : MonoBehaviour
{
    public StageElementOfRoundInfo[] CasualRound;
    public StageElementOfRoundInfo[] MidcoreRound;
    public StageElementOfRoundInfo[] HardcoreRound;
    public CardInfo.DifficultyCardType Start = CardInfo.DifficultyCardType.Midcore;
}
