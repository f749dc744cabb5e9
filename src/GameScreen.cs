/*
 * Base class for UI screens. Show activates the screen, records it as the static current screen
 * and runs the show hooks; Close runs the close hooks, deactivates the screen and can reopen the
 * screen it came from.
 */
using UnityEngine;

public class GameScreen : LifeCycleContainer
{
    public static GameScreen currentScreen = null;

    public ScreensUI Parent
    { set; get; }

    protected GameScreen _returnScreen = null;

    public void Show(GameScreen returnScreen = null)
    {
        currentScreen = this;

        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        if (returnScreen != null)
        {
            // A null argument keeps any earlier return screen.
            _returnScreen = returnScreen;
        }

        WhenShowScreen();
    }

    public virtual void Close(bool isReturn)
    {
        if (gameObject.activeInHierarchy)
        {
            WhenCloseScreen();
            gameObject.SetActive(false);
            // The return screen is shown without a return screen of its own, so its stored link
            // survives, and this link is cleared so it is used only once.
            if (isReturn && _returnScreen != null)
            {
                _returnScreen.Show();
                _returnScreen = null;
            }
        }
    }
}
