/*
 * Shows a gamepad fire hint, then hides it three seconds later using a coroutine that StartView
 * launches.
 */
using System.Collections;
using UnityEngine;

public class AnimationPadFire : MonoBehaviour
{
    private WaitForSeconds wait;

    private void Awake()
    {
        wait = new WaitForSeconds(3f);
    }

    public void StartView()
    {
        gameObject.SetActive(true);
        // Coroutines only run on active objects, so the hide timer is skipped when a parent is
        // inactive.
        if (gameObject.activeInHierarchy)
            StartCoroutine(Desapear());
    }

    private IEnumerator Desapear()
    {
        yield return wait;
        gameObject.SetActive(false);
    }
}
