/*
 * Shows the distance of the last attempt whenever an "OnHeroDiedStats" message arrives. The
 * subscription is made in Init.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class RecordText : MonoBehaviour, ILifeCycle
{

    public Text TextField;
    public void Init()
    {
        Messenger.AddListener<AttemptStatInfo>("OnHeroDiedStats", OnHeroDiedStats);
	}

    public void WhenShowScreen()
    {
    }

    public void WhenCloseScreen()
    {
        
    }

    private void OnHeroDiedStats(AttemptStatInfo info)
    {
        TextField.text = info.Distance.ToString();
    }
}
