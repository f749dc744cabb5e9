/*
 * Pooled hero model that drives its animator and hero sounds during a run. InitInPool caches the
 * animator, the first skinned mesh's shared material and an optional particle or trail object.
 * OnStartGame links the animator's HeroAnimStates behaviours to this view and starts a loop that
 * fires the idle-variation trigger at random intervals; OnEndGame unlinks them.
 */
using System.Collections;
using UnityEngine;

public class HeroView : BasePoolUnit3D
{
    public Color ColorDeath1 = Color.white;
    public int CountDeath1 = 15;
    public Color ColorDeath2 = Color.white;
    public int CountDeath2 = 15;
    public Color ColorDeath3 = Color.white;
    public int CountDeath3 = 10;

    private const string Hit = "hit";
    private const string PlayVar = "idleVar";
    private Vector2 _idleVarDelay = new Vector2(1, 5);

    private Animator _animator;
    private Material _material;
    private GameObject _particles;

    /// <summary>
    /// Ignored when the model has neither a particle system nor a trail.
    /// </summary>
    public bool ParticlesEnable
    {
        set
        {
            if (_particles == null) return;
            _particles.SetActive(value);
        }
    }

    protected override void InitInPool()
    {
        base.InitInPool();
        _animator = gameObject.GetComponentInChildren<Animator>();
        _material = FindMaterial(transform);

        // A particle system is preferred; a trail renderer is used only if none is found.
        ParticleSystem tempParticles = gameObject.GetComponentInChildren<ParticleSystem>();
        if (tempParticles != null)
        {
            _particles = tempParticles.gameObject;
        }
        else
        {
            TrailRenderer tempTrail = gameObject.GetComponentInChildren<TrailRenderer>();
            if (tempTrail != null)
            {
                _particles = tempTrail.gameObject;
            }
        }
    }

    /// <summary>
    /// Searches depth-first: each child is checked, then its own subtree, before the next sibling.
    /// The root's own renderer is never checked, and null comes back when no skinned mesh exists.
    /// </summary>
    protected static Material FindMaterial(Transform trans)
    {
        Material childMaterial;
        int i = 0;
        for (; i < trans.childCount; i++)
        {
            if (trans.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>() != null)
            {
                return trans.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>().sharedMaterial;
            }
            childMaterial = FindMaterial(trans.GetChild(i));
            if (childMaterial != null)
            {
                return childMaterial;
            }
        }
        return null;
    }

    private IEnumerator IdleVarAnimationDelayer()
    {
        while (true)
        {
            // Waits a random 1 to 6 seconds, since the range runs from x to x + y.
            yield return new WaitForSeconds(Random.Range(_idleVarDelay.x, _idleVarDelay.x + _idleVarDelay.y));
            _animator.SetTrigger(PlayVar);
        }
    }

    public void Setup()
    {
        // Writes to the shared material, so every renderer sharing it changes too.
        _material.SetInt("_IsShadow", 0);
    }

    public void CollisionWithCub()
    {
        _animator.SetTrigger(Hit);
        AudioManager.Instance.Sounds.Hero.PlayHit();
    }

    public void OnStartGame()
    {
        AudioManager.Instance.Sounds.Hero.Stop();
        // Hands this view to the animator's HeroAnimStates behaviours; OnEndGame sets them back to
        // null.
        foreach (var item in _animator.GetBehaviours<HeroAnimStates>())
        {
            item.Hero = this;
        }
        AudioManager.Instance.Sounds.Hero.PlayIdle();
        StartCoroutine(IdleVarAnimationDelayer());
    }

    public void OnEndGame()
    {
        AudioManager.Instance.Sounds.Hero.Stop();
        foreach (var item in _animator.GetBehaviours<HeroAnimStates>())
        {
            item.Hero = null;
        }
    }

    public void OnVarAnimStart()
    {
        AudioManager.Instance.Sounds.Hero.PlayIdleVar();
    }

    public void OnIdleAnimStart()
    {
        AudioManager.Instance.Sounds.Hero.PlayIdle();
    }
}
