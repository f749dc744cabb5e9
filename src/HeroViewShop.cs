/*
 * Shop display of a hero model. It can be reset to its first local scale and position, have its
 * animator switched on or off, and toggle the "_IsShadow" value of its shared material. Init must
 * run before the other members.
 */
using UnityEngine;

public class HeroViewShop : MonoBehaviour
{
    private Animator _animator;
    private Material _material;

    private Vector3 _startScale;
    private Vector3 _startPosition;

    public bool Animator
    {
        get
        {
            return _animator.enabled;
        }
        set
        {
            _animator.enabled = value;
        }
    }

    public void Init()
    {
        // Recorded once here so Restore can undo any later moves or scaling.
        _startScale = transform.localScale;
        _startPosition = transform.localPosition;

        _animator = gameObject.GetComponentInChildren<Animator>();
        _material = FindMaterial(transform);
    }

    public void Restore()
    {
        transform.localScale = _startScale;
        transform.localPosition = _startPosition;
    }

    public void InitLottery()
    {
        Init();
    }

    public void Shadow(int value)
    {
        _material.SetInt("_IsShadow", value);
    }

    /// <summary>
    /// Same depth-first search as in HeroView: returns the first skinned mesh's shared material, or
    /// null.
    /// </summary>
    protected static Material FindMaterial(Transform trans)
    {
        Material childMaterial = null;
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
}
