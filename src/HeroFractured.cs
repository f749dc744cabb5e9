/*
 * Pooled set of hero fragments: InitInPool equips each child with LittleHero3D and saves its
 * position, Prepare resets them and parks the group at StartPos, Explode moves it to the hero and
 * triggers every fragment, and Sleep follows three seconds later.
 */
using UnityEngine;

public class HeroFractured : BasePoolUnit3D
{
    private Vector3 _offsetPosition, StartPos = new Vector3(-100, 0, 0);

    private LittleHero3D[] _littleHeroes;
    private int _childCount;

    protected override void InitInPool()
    {
        base.InitInPool();

        // Prefab offset, kept so Explode places the group relative to the hero.
        _offsetPosition = transform.localPosition;

        _childCount = transform.childCount;
        _littleHeroes = new LittleHero3D[_childCount];
        for (int i = 0; i < _childCount; i++)
        {
            LittleHero3D littleHero = transform.GetChild(i).gameObject.AddComponent<LittleHero3D>();
            _littleHeroes[i] = littleHero;
            littleHero.SavePosition();
        }
    }

    public void Setup()
    {
        // Cancels a pending Sleep from Explode before hiding.
        CancelInvoke();
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    public void Prepare()
    {
        for (int i = 0; i < _childCount; i++)
        {
            _littleHeroes[i].Reset();
        }

        gameObject.transform.localPosition = StartPos;
        gameObject.SetActive(true);
    }

    public void Explode(Vector3 heroPosition)
    {
        gameObject.transform.localPosition = heroPosition + _offsetPosition;

        for (int i = 0; i < _childCount; i++)
        {
            _littleHeroes[i].Explosion();
        }

        Invoke("Sleep", 3);
    }

    public void Sleep()
    {
        for (int i = 0; i < _childCount; i++)
        {
            _littleHeroes[i].Sleep();
        }
    }
}
