/*
 * Runs a dialogue with the player while the player stands in this NPC's trigger. Update shows the
 * mark animation. When Zark's GetDialogue is set, it starts the dialogue through dialogueTrigger,
 * locks Zark's movement and counts down the sentences. TimerS is a cooldown so one input is not
 * read on many frames in a row. Leaving the trigger hides the mark and closes an open dialogue.
 */
using UnityEngine;

public class NPC_Base : MonoBehaviour
{
    [SerializeField]
    private float SetTimer = 0.1f;

    private float TimerS;

    private bool IsPlayer;

    private bool IsPlayerInDialogue;

    private GameObject target;

    [SerializeField]
    private Animator DialogueMarkAnimator;

    [SerializeField]
    private DialogueTrigger dialogueTrigger;

    private Zark PlayerScript;

    public int ElementsInDialogue;

    void Start()
    {
        target = GameObject.FindWithTag("Player");
        // Needs a Zark component on the object tagged Player.
        PlayerScript = GameObject.FindWithTag("Player").GetComponent<Zark>();
    }

    void Update()
    {
        if (TimerS > 0)
        {
            TimerS -= Time.deltaTime;
        }

        if (IsPlayer)
        {
            if (!IsPlayerInDialogue && TimerS <= 0)
            {
                DialogueMarkAnimator.SetBool("IsActive", true);
                if (PlayerScript.GetDialogue)
                {
                    dialogueTrigger.TriggerDialogue();
                    IsPlayerInDialogue = true;
                    DialogueMarkAnimator.SetBool("IsActive", false);
                    PlayerScript.MovingLock = true;
                    TimerS = SetTimer*10;
                    // The number of lines left to advance through before the dialogue closes.
                    ElementsInDialogue = dialogueTrigger.dialogue.sentences.Length;
                }
            }
            else
            {
                if (PlayerScript.GetDialogue && TimerS <= 0 && ElementsInDialogue != 0)
                {
                    // A Z pressed mid-line only finishes that line, so only a Z that shows a new line counts.
                    if (FindObjectOfType<DialogueManager>().IsSentenceFinished)
                    {
                        ElementsInDialogue--;
                    }
                    dialogueTrigger.DisplayNextSentenseInDialogue();
                    TimerS = SetTimer;

                    // At zero the dialogue closes and movement is unlocked. The longer cooldown
                    // stops the same input from starting the dialogue again at once.
                    if (ElementsInDialogue == 0)
                    {
                         IsPlayerInDialogue = false;
                         TimerS = SetTimer*10;
                         PlayerScript.MovingLock = false;
                         dialogueTrigger.UnTriggerDialogue();
                    }

                }
            }
        }
        else
        {
            DialogueMarkAnimator.SetBool("IsActive", false);
            // Leaving the trigger closes the dialogue. This branch does not change MovingLock.
            if (IsPlayerInDialogue)
            {
                dialogueTrigger.UnTriggerDialogue();
                IsPlayerInDialogue = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject ==target)
        {
            IsPlayer = true;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject ==target)
        {
            IsPlayer = false;
        }
    }
}
