/*
 * Plays the start countdown through the "show" and "close" animator triggers. OnFinishedStart
 * invokes the OnFinishedAnimation callback when one is assigned. Init must run first to cache the
 * Animator.
 */
using System;
using UnityEngine;

public class StartCounter : MonoBehaviour, ILifeCycle {
    Animator animator;

    public System.Action OnFinishedAnimation;
    public void Init()
    {
        animator = GetComponent<Animator>();
    }

    public void WhenShowScreen()
    {

    }

    public void WhenCloseScreen()
    {

    }
    
    public void StartAnimation()
    {
        animator.SetTrigger("show");
    }

    public void StopAnimation()
    {
        animator.SetTrigger("close");
    }
	
	public void OnFinishedStart () {
	    if(OnFinishedAnimation != null)
        {
            OnFinishedAnimation();
        }
	}
}
