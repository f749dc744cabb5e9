/*
 * Registry and router for the game's screens. Init indexes the serialized screens by GameObject
 * name and listens for the ShowScreen and CloseAllScreen messages, so other code opens screens by
 * broadcasting one of the name constants below. Those constants must equal the screens' GameObject
 * names. ShowFirstScreen pauses time and opens control selection with the HUD as its return
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreensUI : LifeCycleContainer
{
    public static string LoadingScreen = "LoadingScreen";
    public static string HudScreen = "HudScreen";
    public static string SelectControlScreen = "SelectControlScreen";
    public static string MainMenuScreen = "MainMenuScreen";
    public static string DifficultyScreen = "DifficultyScreen";
    public static string PauseScreen = "PauseScreen";
    public static string RetryScreen = "RetryScreen";
    public static string SetupSizeBtnsScreen = "SetupSizeBtnsScreen";
    public static string BestResultScreen = "BestResultScreen";
    public static string DoubleCoinsScreen = "DoubleCoinsScreen";
    public static string SettingsScreen = "SettingsScreen";
    public static string GraphicsQualityScreen = "GraphicsQualityScreen";

    public static Rect ScreenRect;

    [SerializeField]
    public LifeCycleContainer ShopLifeCycle;

    [SerializeField]
    private GameScreen[] Screens;
    private Dictionary<string, GameScreen> _tableScreen;

    /// <summary>
    /// Re-runs the show hook of the current screen if it is still active; CurrentWhenClose does the
    /// same for the close hook.
    /// </summary>
    public void CurrentWhenOpen()
    {
        if (GameScreen.currentScreen != null && GameScreen.currentScreen.gameObject.activeSelf)
        {
            GameScreen.currentScreen.WhenShowScreen();
        }
    }

    public void CurrentWhenClose()
    {
        if (GameScreen.currentScreen != null && GameScreen.currentScreen.gameObject.activeSelf)
        {
            GameScreen.currentScreen.WhenCloseScreen();
        }
    }

    public GameScreen GetScreen(string nameScreen)
    {
        // Throws KeyNotFoundException for an unknown name, whereas ShowScreen only logs an error.
        return _tableScreen[nameScreen];
    }

    public void ShowScreen(string nameScreen, GameScreen returnScreen = null)
    {
        if (_tableScreen.ContainsKey(nameScreen))
        {
            _tableScreen[nameScreen].Show(returnScreen);
        }
        else
        {
            Debug.LogError("No Name Screen");
        }
    }

    public void CloseScreensAll()
    {
        for (int i = 0; i < Screens.Length; i++)
        {
            // Close(false) skips inactive screens and reopens no return screen.
            Screens[i].Close(false);
        }
    }

    public override void Init()
    {
        // Set before base.Init so the child elements can read the canvas size while they
        // initialize.
        ScreenRect = gameObject.GetComponent<RectTransform>().rect;
        base.Init();

        _tableScreen = new Dictionary<string, GameScreen>();
        GameScreen item;
        for (int i = 0; i < Screens.Length; i++)
        {
            item = Screens[i];
            item.Parent = this;
            // Dictionary.Add throws if two screens share a GameObject name.
            _tableScreen.Add(item.gameObject.name, item);
        }
        // The shop container is initialized separately from the child elements collected by
        // base.Init.
        ShopLifeCycle.Init();

        Messenger.AddListener<string>("ShowScreen", ShowEventScreen);
        Messenger.AddListener("CloseAllScreen", CloseScreensAll);
    }

    private void ShowEventScreen(string value)
    {
        ShowScreen(value, null);
    }

    public void ShowFirstScreen()
    {
        Time.timeScale = 0;
        Messenger.Broadcast("SetEnabledInputOfHero", false);

        // The flag is true only during this ShowScreen call, so the selection screen can tell its
        // first showing from later ones.
        SelectControllScreen.isFirstShow = true;
        ShowScreen(SelectControlScreen, _tableScreen[HudScreen]);
        SelectControllScreen.isFirstShow = false;
    }
}
