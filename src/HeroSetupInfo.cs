/// <summary>
/// Carries the lane count used to set up the hero.
/// </summary>
public struct HeroSetupInfo
{
    public int CountRoads;

    public HeroSetupInfo(int countRoads)
    {
        CountRoads = countRoads;
    }
}
