/*
 * Animator state behaviour that calls Player.BMIdleAfterAttack whenever its state exits.
 */
using UnityEngine;

public class AttackExit : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Player.BMIdleAfterAttack();
    }
}
