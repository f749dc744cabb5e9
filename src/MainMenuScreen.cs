/*
 * Pauses game time and opens the control-selection screen, passing itself along.
 */
using UnityEngine;

public class MainMenuScreen : GameScreen {



	public void OnControls()
	{
        Time.timeScale = 0;
        Parent.ShowScreen(ScreensUI.SelectControlScreen, this);
    }
}
