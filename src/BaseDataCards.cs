/*
 * Collects every CardElement under the AllCards hierarchy into lists keyed by difficulty and
 * element stage, and exposes the RoundSetup round arrays per difficulty. Init must run before
 * GetCard or GetRounds. It walks the hierarchy, gives each card a sequential ID in discovery
 * order, buckets the cards, and initialises each round with its index. GetCard returns a uniformly
 * random card from one bucket.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseDataCards : MonoBehaviour
{
    #region Fields (4) 

    public GameObject AllCards;

    private Dictionary<string, List<CardInfo>> _tableCards;
    private Dictionary<string, StageElementOfRoundInfo[]> _tableRounds;
    private List<CardInfo> _arrInitAllCards;

    #endregion Fields 


    #region Public Methods (3) 

    public CardInfo.DifficultyCardType GetEditorDifficulty()
    {
        // Reads the starting difficulty set on the RoundSetup component of AllCards.
        return AllCards.GetComponent<RoundSetup>().Start;
    }

    public void Init()
    {
        int id = 0;
        _arrInitAllCards = new List<CardInfo>();
        AddInitCard(AllCards);
        _tableCards = new Dictionary<string, List<CardInfo>>();
        CardInfo info;
        for (int i = 0; i < _arrInitAllCards.Count; i++)
        {
            info = _arrInitAllCards[i];
            string key = GetKey(info.Difficulty, info.Element);
            if (!_tableCards.ContainsKey(key))
            {
                _tableCards.Add(key, new List<CardInfo>());
            }
            // IDs run 0, 1, 2 and so on across all buckets. BaseDataLevel compares these IDs to
            // avoid drawing the same card twice in a row.
            info.ID = id++;
            _tableCards[key].Add(info);
        }

        _tableRounds = new Dictionary<string, StageElementOfRoundInfo[]>();
        RoundSetup setup = AllCards.GetComponent<RoundSetup>();
        _tableRounds.Add(CardInfo.DifficultyCardType.Casual.ToString(), setup.CasualRound);
        _tableRounds.Add(CardInfo.DifficultyCardType.Midcore.ToString(), setup.MidcoreRound);
        _tableRounds.Add(CardInfo.DifficultyCardType.Hardcore.ToString(), setup.HardcoreRound);

        foreach (var item in _tableRounds)
        {
            for (int i = 0; i < item.Value.Length; i++)
            {
                // Each round receives its position in its difficulty's array; for example, the
                // Midcore rounds get 0, 1, 2.
                item.Value[i].Init(i);
            }
        }
    }

    public StageElementOfRoundInfo[] GetRounds(CardInfo.DifficultyCardType difficulty)
    {
        // Keyed by the enum name, matching the three entries added in Init. Any other difficulty
        // has no key, and the lookup throws.
        return _tableRounds[difficulty.ToString()];
    }
    #endregion Public Methods 

    #region Private Methods (3) 

    private void AddInitCard(GameObject container)
    {
        CardElement card = container.GetComponent<CardElement>();
        // Recursion stops at the first CardElement on a path, so cards nested under another card
        // are not collected. Objects with neither a card nor children are skipped.
        if (card == null && container.transform.childCount > 0)
        {
            for (int i = 0; i < container.transform.childCount; i++)
            {
                GameObject child = container.transform.GetChild(i).gameObject;
                AddInitCard(child);
            }
        }
        else if (card != null)
        {
            _arrInitAllCards.Add(card.GetInfo());
        }
    }

    private string GetKey(CardInfo.DifficultyCardType difficulty, int stage)
    {
        // For example, Midcore with stage 2 gives "Midcore_2".
        return string.Format("{0}_{1}", difficulty.ToString(), stage.ToString());
    }

    public CardInfo GetCard(CardInfo.DifficultyCardType difficulty, int stage)
    {
        string key = GetKey(difficulty, stage);
        // A stage with no cards for this difficulty has no key, so this lookup throws.
        List<CardInfo> cards = _tableCards[key];

        // The integer Random.Range excludes its upper bound, so every index from 0 to Count - 1
        // can be picked.
        return cards[UnityEngine.Random.Range(0, cards.Count)];
    }

    #endregion Private Methods 
}
