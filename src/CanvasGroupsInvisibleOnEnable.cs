/*
 * Makes a popup button fully transparent so it can be faded in again later. Awake caches every
 * child CanvasGroup, the first child Text and the Image on the child named "Back", along with
 * copies of their colors with alpha set to zero. StartInvisible then applies those transparent
 * values; CenterPopBtn calls it on every screen show.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class CanvasGroupsInvisibleOnEnable : MonoBehaviour
{
    private bool isInit = false;
    private Text text;
    private Image backImage;
    private CanvasGroup[] canvasGroups;
    private Color colorText;
    private Color colorBack;

    void Awake()
    {
        // The guard makes the caching run only once per instance.
        if (isInit)
            return;
        canvasGroups = GetComponentsInChildren<CanvasGroup>();
        isInit = true;
        text = GetComponentInChildren<Text>();

        colorText = text.color;
        colorText.a = 0;
        // Throws if no direct child named "Back" exists or it has no Image.
        backImage = transform.FindChild("Back").GetComponent<Image>();
        colorBack = backImage.color;
        colorBack.a = 0;
    }

    public void StartInvisible()
    {
        foreach (var canvasGroup in canvasGroups)
        {
            canvasGroup.alpha = 0;
        }
        text.color = colorText;
        backImage.color = colorBack;
        
    }
}
