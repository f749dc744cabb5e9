/*
 * Clears the "hit" trigger when the animator leaves the state named "hit", so a trigger set during
 * that state does not replay it.
 */
using UnityEngine;

public class HeroStateMachine : StateMachineBehaviour
{
    private static string Hit = "hit";
    private static int HitState = Animator.StringToHash(Hit);

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.shortNameHash == HitState)
        {
            animator.ResetTrigger(Hit);
        }
    }
}
