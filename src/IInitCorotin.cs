/// <summary>
/// A pool that Pools initialises, in sibling order, before a level is played.
/// </summary>
public interface IInitCorotin
{
    void Init();
}
