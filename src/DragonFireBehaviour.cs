/*
 * Starts the fire and smoke particle systems when the Animator enters the state named idleVar and
 * stops them on entering any other state; nothing happens until both systems are assigned.
 */
using UnityEngine;

public class DragonFireBehaviour : StateMachineBehaviour
{
	private static int animIdleVar = Animator.StringToHash("idleVar");

	public ParticleSystem PsFire
	{
		get => psFire;
		set => psFire = value;
	}

	public ParticleSystem PsSmoke
	{
		get => psSmoke;
		set => psSmoke = value;
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (psFire != null && psSmoke != null)
		{
			if (stateInfo.shortNameHash == animIdleVar)
			{
				psFire.Play();
				psSmoke.Play();
			}
			else
			{
				psFire.Stop();
				psSmoke.Stop();
			}
		}
	}

	private ParticleSystem psFire;
	private ParticleSystem psSmoke;
}
