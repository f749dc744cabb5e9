using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps IsConnectedToInternet up to date from the device's reachability. A check takes at least a
/// frame; IsChecking is true until it ends, so callers can wait for a fresh answer.
/// </summary>
public class CheckInternet : MonoBehaviour
{
    private bool _isRunning;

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
    /// Starts a check unless one is running. On an inactive object, which cannot run a coroutine,
    /// the answer is read at once.
    /// </summary>
    public void Check()
    {
        if (IsChecking)
            return;

        if (!gameObject.activeInHierarchy)
        {
            ReadReachability();
            return;
        }

        IsChecking = true;
        _isRunning = true;
        StartCoroutine(Checking());
    }

    private IEnumerator Checking()
    {
        yield return null;
        ReadReachability();
        _isRunning = false;
        IsChecking = false;
    }

    private void ReadReachability()
    {
        IsConnectedToInternet = Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Disabling the object stops its running check; IsChecking must not stay true.
    /// </summary>
    private void OnDisable()
    {
        if (!_isRunning)
            return;

        _isRunning = false;
        IsChecking = false;
    }
}
