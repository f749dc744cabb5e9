/*
 * Visual state of one control-choice button. Init looks up the "Back" and "Icon" child images. It
 * must run before IsActive is set, because the setter uses them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlBtn : MonoBehaviour, ILifeCycle
{
    private Image Back;
    private Image Icon;
    public void Init()
    {
        Back = transform.Find("Back").gameObject.GetComponent<Image>();
        Icon = transform.Find("Icon").gameObject.GetComponent<Image>();
    }

    public void WhenShowScreen()
    {
        
    }

    public void WhenCloseScreen()
    {
        
    }

    public bool IsActive
    {
        set
        {
            // Selected shows the back image with a black icon. Unselected hides the back with a
            // white icon.
            if (value)
            {
                Back.enabled = true;
                Icon.color = Color.black;
            }
            else
            {
                Back.enabled = false;
                Icon.color = Color.white;
            }
        }
    }
}
