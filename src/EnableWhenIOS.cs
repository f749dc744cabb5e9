/*
 * Switches its own GameObject off at Init and again each time the owning screen shows; closing
 * does nothing.
 */
using UnityEngine;

public class EnableWhenIOS : MonoBehaviour, ILifeCycle
{
    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void WhenShowScreen()
    {
        gameObject.SetActive(false);
    }

    public void WhenCloseScreen()
    {
    }
}
