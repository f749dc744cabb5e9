/// <summary>
/// Plain data for one level-generation card: a difficulty tier, an element index, tunnel and relax
/// values, the segment difficulties it uses, and spawn weights and waits for coins, fireballs and
/// shields. The constructor copies every argument as given, keeps the Segments array by reference,
/// and leaves ID at -1.
/// </summary>
public class CardInfo
{
    public enum DifficultyCardType
    {
        Casual = 0,
        Midcore = 1,
        Hardcore = 2
    }

    public CardInfo(DifficultyCardType difficulty, int element, float tunnel, float relax,
        SegmentInfo.DifficultySegmentType[] segments, float coins, float fireball, float shield,
        float fireballWait, float shieldWait)
    {
        Difficulty = difficulty;
        Element = element;
        Tunnel = tunnel;
        Relax = relax;
        Segments = segments;

        Coins = coins;
        Fireball = fireball;
        Shield = shield;
        FireballWait = fireballWait;
        ShieldWait = shieldWait;
    }

    public int ID = -1;

    public DifficultyCardType Difficulty;
    public int Element;
    public float Tunnel;
    public float Relax;
    public SegmentInfo.DifficultySegmentType[] Segments;

    // spawn
    public float Coins;
    public float Fireball;
    public float Shield;
    public float FireballWait;
    public float ShieldWait;
}
