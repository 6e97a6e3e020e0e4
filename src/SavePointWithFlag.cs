/*
 * Same flow as a plain save point, but activation plays a fade on a separate flag Animator instead
 * of an animator on this object. Inside the trigger a mark shows. The player's GetDialogue window
 * refills lives and opens the save/load menu, and leaving closes it. Reactivation waits ten times
 * SetTimer.
 */
using UnityEngine;

public class SavePointWithFlag : MonoBehaviour
{
    [SerializeField]
    float SetTimer = 0.1f;
    float TimerS;
    bool IsPlayer, IsPlayerInSL;
    GameObject target;
    [SerializeField]
    Animator DialogueMarkAnimator;
    [SerializeField]
    Animator FlagAnimatorController;
    [SerializeField]
    SLTrigger slTrigger;
    Zark PlayerScript;
    private void Start()
    {
        target = GameObject.FindWithTag("Player");
        PlayerScript = GameObject.FindWithTag("Player").GetComponent<Zark>();
    }

    /// <summary>
    /// IsPlayerInSL keeps the menu from reopening each frame; it resets only when the player
    /// leaves.
    /// </summary>
    private void Update()
    {
        if (TimerS > 0)
        {
            TimerS -= Time.deltaTime;
        }
        if (IsPlayer)
        {
            if (IsPlayerInSL == false && TimerS <= 0)
            {
                DialogueMarkAnimator.SetBool("IsActive", true);
                if (PlayerScript.GetDialogue)
                {
                    FlagAnimatorController.Play("flag_Skull_Fade");
                    PlayerScript.RecieveHPMax0();
                    IsPlayerInSL = true;
                    DialogueMarkAnimator.SetBool("IsActive", false);
                    // 1 s lockout with the default SetTimer of 0.1.
                    TimerS = SetTimer * 10;
                    slTrigger.TriggerSL();
                }
            }
        }
        else
        {
            DialogueMarkAnimator.SetBool("IsActive", false);
            if (IsPlayerInSL == true)
            {
                IsPlayerInSL = false;
                slTrigger.UnTriggerSL();
            }
        }
    }
    /// <summary>
    /// Compares against the Player-tagged object cached in Start.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject == target)
        {
            IsPlayer = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject == target)
        {
            IsPlayer = false;
        }
    }
}
