using UnityEngine;

/// <summary>
/// When the animator state ends, toggles the dialogue panel through the DialogueManager found by
/// name.
/// </summary>
public class DialogueInterfaceActivate : StateMachineBehaviour
{
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        DialogueManager.DialogueInterfaceActivate();
    }
}
