/*
 * Shows the localized "retry_screen_best" label followed by the saved best distance each time the
 * screen is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestText : MonoBehaviour, ILifeCycle
{

    public Text TextField;

    public void Init()
    {

	}

    public void WhenShowScreen()
    {
        TextField.text = string.Format("{0}   {1}", Localization.StringExtension.TranslateAndDecorate("retry_screen_best"), SimpleSingelton<SaveDataFile>.Instance.Data.BestDistance);
    }

    public void WhenCloseScreen()
    {
        
    }
}
