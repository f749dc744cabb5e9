/*
 * Looks up the nearest HeroView on this object or its parents at Awake.
 */
using UnityEngine;

public class HeroAnimEventBridge : MonoBehaviour
{
	private HeroView _parentHero;

	private void Awake() => _parentHero = transform.GetComponentInParent<HeroView>();

	public void SendEvent(string method)
	{
	}
}
