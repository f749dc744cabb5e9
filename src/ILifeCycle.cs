/// <summary>
/// A part of a screen that LifeCycleContainer initialises once and tells when its screen is shown
/// or closed.
/// </summary>
public interface ILifeCycle
{
    void Init();

    void WhenShowScreen();

    void WhenCloseScreen();
}
