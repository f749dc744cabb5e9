/*
 * Creates one pooled instance per hero prefab and picks the current one from the saved CurrentHero
 * index. The "ItemPicked" and "HeroSelect" messages both set that index, and each write saves the
 * data file at once. GetCurrentHero and GetCurrentNameHero read it back, so it must stay below the
 * prefab count.
 */
using System.Collections;
using UnityEngine;

public class HeroesCollection : MonoBehaviour
{
    public int HeroTest = 0;
    [SerializeField] private GameObject[] PrefabHeroes;
    private GameObject[] _tableHeroes;

    public int IndexHero
    {
        get
        {
            return SimpleSingelton<SaveDataFile>.Instance.Data.CurrentHero;
        }
        set
        {
            SimpleSingelton<SaveDataFile>.Instance.Data.CurrentHero = value;
            SimpleSingelton<SaveDataFile>.Instance.Save();
        }
    }

    public void Init()
    {
        Messenger.AddListener<int>("ItemPicked", OnHeroPicked);
        Messenger.AddListener<int>("HeroSelect", OnHeroPicked);
        // The instance table lines up with PrefabHeroes, so the same index picks a prefab and its
        // instance.
        _tableHeroes = new GameObject[PrefabHeroes.Length];
        for (int i = 0; i < PrefabHeroes.Length; i++)
        {
            InstantiateHero(i);
        }
    }

    public void OnHeroPicked(int value)
    {
        IndexHero = value;
    }

    public int getMaxHeroes()
    {
        return _tableHeroes.Length;
    }

    public IEnumerator Setup()
    {
        for (int i = 0; i < _tableHeroes.Length; i++)
        {
            // Puts every instance back in the pool and then waits one frame.
            _tableHeroes[i].GetComponent<BasePoolUnit3D>().ReturnToPool();
        }
        yield return null;
    }

    private void InstantiateHero(int i)
    {
        GameObject hero = Instantiate(PrefabHeroes[i]);
        _tableHeroes[i] = hero;
        hero.GetComponent<BasePoolUnit3D>().StartSaveInPool(transform);
    }

    public GameObject GetCurrentHero()
    {
        return _tableHeroes[IndexHero];
    }

    public string GetCurrentNameHero()
    {
        return PrefabHeroes[IndexHero].gameObject.name;
    }
}
