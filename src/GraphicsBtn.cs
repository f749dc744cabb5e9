/*
 * One quality-option toggle on the graphics screen. It turns itself on when its level matches the
 * current quality, shows a localized label for that level, and writes the level back through the
 * screen when clicked.
 */
using UnityEngine;
using Localization;

public class GraphicsBtn : MonoBehaviour, ILifeCycle
{
    [SerializeField]
    private Optimization.QualityGraphicsLevel option;

    private UnityEngine.UI.Text txt;
    private GraphicsQualityScreen screen;

    public void Init()
    {
        txt = GetComponentInChildren<UnityEngine.UI.Text>();
        // The search starts at the parent, so the screen is found among this button's ancestors.
        screen = transform.parent.GetComponentInParent<GraphicsQualityScreen>();
        // Checked only at Init; later quality changes do not update this toggle.
        GetComponent<UnityEngine.UI.Toggle>().isOn = (option == screen.Quality);
    }

    public void WhenShowScreen()
    {
        // Levels not listed here keep the label's existing text.
        switch (option)
        {
            case Optimization.QualityGraphicsLevel.Low:
                txt.text = "low_quality".TranslateAndDecorate();
                break;
            case Optimization.QualityGraphicsLevel.Medium:
                txt.text = "middle_quality".TranslateAndDecorate();
                break;
            case Optimization.QualityGraphicsLevel.High:
                txt.text = "high_quality".TranslateAndDecorate();
                break;
            case Optimization.QualityGraphicsLevel.Ultra:
                txt.text = "ultra_quality".TranslateAndDecorate();
                break;
        }
    }

    public void WhenCloseScreen()
    {
    }

    public void OnClick()
    {
        screen.Quality = option;
    }
}
