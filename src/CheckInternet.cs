using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps IsConnectedToInternet up to date from the device's reachability. A check takes at least a
/// frame; IsChecking is true until it ends, so callers can wait for a fresh answer.
/// </summary>
public class CheckInternet : MonoBehaviour
{
    public static bool IsConnectedToInternet
    {
        get;
        private set;
    }

    public static bool IsChecking
    {
        get;
        private set;
    }

    public void Init()
    {
        Check();
    }

    /// <summary>
    /// Starts a check unless one is running.
    /// </summary>
    public void Check()
    {
        if (IsChecking)
            return;

        IsChecking = true;
        StartCoroutine(Checking());
    }

    private IEnumerator Checking()
    {
        yield return null;
        IsConnectedToInternet = Application.internetReachability != NetworkReachability.NotReachable;
        IsChecking = false;
    }
}
