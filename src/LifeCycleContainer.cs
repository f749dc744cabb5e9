/*
 * Passes the Init, show and close lifecycle calls on to the ILifeCycle components of its direct
 * children, which are collected once at Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeCycleContainer : MonoBehaviour, ILifeCycle
{
    protected List<ILifeCycle> _lifeElements;
    private int _count;

    public virtual void Init()
    {
        _lifeElements = new List<ILifeCycle>(transform.childCount);
        ILifeCycle item;
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only direct children are searched, and only the first ILifeCycle component on each;
            // children added after Init are not included.
            item = transform.GetChild(i).gameObject.GetComponent<ILifeCycle>();
            if (item != null)
            {
                _lifeElements.Add(item);
            }
        }

        // The count is fixed here; before Init it is zero, so the show and close calls do nothing.
        _count = _lifeElements.Count;
        for (int i = 0; i < _count; i++)
        {
            _lifeElements[i].Init();
        }
    }

    public virtual void WhenShowScreen()
    {
        for (int i = 0; i < _count; i++)
        {
            _lifeElements[i].WhenShowScreen();
        }
    }

    public virtual void WhenCloseScreen()
    {
        for (int i = 0; i < _count; i++)
        {
            _lifeElements[i].WhenCloseScreen();
        }
    }
}
