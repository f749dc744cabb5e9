/*
 * Shows the distance in a text field and exposes it as Distance, rewriting the text only when an
 * OnChangeDistance value differs from the last one.
 */
using UnityEngine;

public class DistanceCounter : MonoBehaviour, ILifeCycle
{
    public UnityEngine.UI.Text TextField;
    private int _distance;
    public int Distance { get { return _distance; } }

    public void Init()
    {
        Messenger.AddListener<int>(GameEvents.OnChangeDistance, ViewUpdate);
    }

    public void WhenShowScreen()
    {
        // Setting -1 forces the next value, even 0, to be written after the screen opens.
        _distance = -1;
    }

    public void WhenCloseScreen()
    {
        
    }

    private void ViewUpdate(int distance)
    {
        if (_distance != distance)
        {
            TextField.text = distance.ToString();
            _distance = distance;
        }
    }
}
