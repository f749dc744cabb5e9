/*
 * Forwards Animator state entries to an assigned HeroView: entering idle calls OnIdleAnimStart and
 * entering idleVar calls OnVarAnimStart.
 */
using UnityEngine;

public class HeroAnimStates : StateMachineBehaviour
{
	private static int animIdle = Animator.StringToHash("idle");
	private static int animIdleVar = Animator.StringToHash("idleVar");
	private static int animIdleVar1 = Animator.StringToHash("idleVar01");
	private static int animIdleVar2 = Animator.StringToHash("idleVar02");
	private string stateName;
	private HeroView _destHero;

	public string StateName => stateName;

	public HeroView Hero
	{
		get => _destHero;
		set => _destHero = value;
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Nothing is forwarded until Hero is set; other states, and state exits, produce no call.
		if (_destHero != null)
		{
			if (stateInfo.shortNameHash == animIdle)
				_destHero.OnIdleAnimStart();
			else if (stateInfo.shortNameHash == animIdleVar)
				_destHero.OnVarAnimStart();
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}
}
