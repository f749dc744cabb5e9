/*
 * On enable, hands this object's fire and smoke particle systems to every DragonFireBehaviour on
 * its Animator and stops both, so they wait for the idleVar state.
 */
using UnityEngine;

public class FireDragon : MonoBehaviour
{
	[SerializeField] private ParticleSystem psFire;
	[SerializeField] private ParticleSystem psSmoke;

	private void OnEnable()
	{
		Animator animator = GetComponent<Animator>();
		foreach (DragonFireBehaviour fireBehaviour in animator.GetBehaviours<DragonFireBehaviour>())
		{
			fireBehaviour.PsFire = psFire;
			fireBehaviour.PsSmoke = psSmoke;
			psFire.Stop();
			psSmoke.Stop();
		}
	}
}
