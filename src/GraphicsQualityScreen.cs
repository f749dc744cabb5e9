/*
 * Reads and sets the graphics quality through Optimization, and saves the chosen level to the save
 * file only when the screen closes.
 */
using UnityEngine;

public class GraphicsQualityScreen : GameScreen
{
    [SerializeField]
    private Optimization optimization;

    public void OnBack()
    {
        // Returns to the screen it was opened from, which also triggers the save in
        // WhenCloseScreen.
        Close(true);
    }

    public Optimization.QualityGraphicsLevel Quality
    {
        get { return optimization.Quality; }
        set { optimization.Quality = value; }
    }

    public override void WhenCloseScreen()
    {
        base.WhenCloseScreen();
        SimpleSingelton<SaveDataFile>.Instance.Data.Quality = optimization.Quality;
        SimpleSingelton<SaveDataFile>.Instance.Save();
    }
}
