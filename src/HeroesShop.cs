/*
 * Holds the shop's hero view objects and shows one of them at a time for the lottery. InitHero or
 * InitHeroForLottery prepares every view, and InitHeroForLottery also hides them.
 * ViewHeroLotteryAt moves the chosen hero into a container and sends the previously shown hero
 * back under this object.
 */
using UnityEngine;

public class HeroesShop : MonoBehaviour
{
    public GameObject[] Heroes;

    

    /// <summary>
    /// Index of the hero now shown in a lottery container; -1 means none is shown yet.
    /// </summary>
    private int _lastViewed = -1;


    /// <summary>
    /// Every hero except index notDisabledId gets the value; the default of -1 matches no index, so
    /// all heroes are changed.
    /// </summary>
    public void EnableAnimators(bool value, int notDisabledId = -1)
    {
        for (int i = 0; i < Heroes.Length; i++)
            if (i != notDisabledId)
                Heroes[i].GetComponent<HeroViewShop>().Animator = value;
    }

    public void InitHero()
    {
        for (int i = 0; i < Heroes.Length; i++)
            Heroes[i].GetComponent<HeroViewShop>().Init();
    }

    public void InitHeroForLottery()
    {
        for (int i = 0; i < Heroes.Length; i++)
        {
            Heroes[i].GetComponent<HeroViewShop>().InitLottery();
            Heroes[i].SetActive(false);
        }
    }

    public void ViewHeroLotteryAt(int id, Transform container)
    {
        // The previous hero is hidden, re-parented here and restored before the new one is placed.
        // If id equals the previous index, that hero is reset and then shown again.
        if(_lastViewed != -1)
        {
            Heroes[_lastViewed].SetActive(false);
            Heroes[_lastViewed].transform.SetParent(transform, false);
            Heroes[_lastViewed].GetComponent<HeroViewShop>().Restore();
        }

        // Passing false keeps the hero's local position, rotation and scale, so it sits at the
        // same offset inside the new container.
        Heroes[id].transform.SetParent(container, false);
        
        Heroes[id].GetComponent<HeroViewShop>().Shadow(0);
        Heroes[id].SetActive(true);
        _lastViewed = id;
    }
}
