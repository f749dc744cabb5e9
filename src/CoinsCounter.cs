/*
 * Shows the coin balance in a text field. The balance comes from saved data on Init and on each
 * screen show, and each OnChangeCountCoins value overwrites it. On OnIncreaseCountCoins it counts
 * up one coin at a time over about one second.
 */
using UnityEngine;
using System.Collections;

public class CoinsCounter : MonoBehaviour, ILifeCycle
{
    private const float TimeIncrease = 1f;

    public UnityEngine.UI.Text TextField;

    public void Init()
    {
        Messenger.AddListener<int>(GameEvents.OnChangeCountCoins,OnAddCoins);
        Messenger.AddListener<int, int>(GameEvents.OnIncreaseCountCoins, OnIncrease);
        TextField.text = SimpleSingelton<SaveDataFile>.Instance.Data.Coins.ToString();
    }

    public void WhenShowScreen()
    {
        TextField.text = SimpleSingelton<SaveDataFile>.Instance.Data.Coins.ToString();
    }

    public void WhenCloseScreen()
    {
        
    }

    private void OnAddCoins(int count)
    {
        TextField.text = count.ToString();
    }

    private void OnIncrease(int count, int differrence)
    {
        if(gameObject.activeInHierarchy)
            StartCoroutine(Increasing(count, differrence));
    }

    private IEnumerator Increasing(int count, int differrence)
    {
        AudioManager.Instance.Sounds.CoinTake.Play();
        // Example: count 50 with a difference of 10 shows 40 through 49 at 0.1 second steps, then
        // 50.
        int startCount = count - differrence;
        float timeWait = TimeIncrease / differrence;
        for (var i = 0; i < differrence; i++)
        {
            OnAddCoins(startCount + i);
            yield return new WaitForSeconds(timeWait);
        }
        OnAddCoins(count);
    }
}
