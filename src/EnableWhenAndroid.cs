/*
 * Switches its own GameObject on at Init and again each time the owning screen shows; closing does
 * nothing.
 */
using UnityEngine;

public class EnableWhenAndroid : MonoBehaviour, ILifeCycle
{
    public void Init()
    {
        gameObject.SetActive(true);
    }

    public void WhenShowScreen()
    {
        gameObject.SetActive(true);
    }

    public void WhenCloseScreen()
    {
    }
}
