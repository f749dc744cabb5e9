/*
 * Holds one pooled fractured hero per hero index. Prepare and Explode record the index they used
 * so that Dispose resets that same one; Init must run first to park every entry under this
 * transform.
 */
using UnityEngine;

public class HeroesCollectionFractured : MonoBehaviour
{
    [SerializeField] private HeroFractured[] HeroesFractured;
    private GameObject DisolveParticles;
    private int _currentHero;

    public void Init()
    {
        for (int i = 0; i < HeroesFractured.Length; i++)
        {
            HeroesFractured[i].StartSaveInPool(transform);
        }
    }

    public HeroFractured Prepare(int indexHero)
    {
        _currentHero = indexHero;
        HeroFractured heroFractured = HeroesFractured[indexHero];
        heroFractured.Prepare();
        return heroFractured;
    }

    public void Explode(int indexHero, Vector3 heroPosition)
    {
        _currentHero = indexHero;
        HeroesFractured[indexHero].Explode(heroPosition);
    }

    public void Dispose()
    {
        HeroesFractured[_currentHero].Setup();
    }
}
