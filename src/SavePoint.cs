/*
 * While the player is inside the trigger, shows a mark. When the player's GetDialogue window
 * opens, it plays the fire animation, refills lives and opens the save/load menu through
 * SLTrigger. Leaving the trigger closes the menu. TimerS holds off reactivation for ten times
 * SetTimer, one second by default.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour
{
    [SerializeField]
    float SetTimer = 0.1f;
    float TimerS;
    bool IsPlayer, IsPlayerInSL;
    GameObject target;
    [SerializeField]
    Animator DialogueMarkAnimator;
    private Animator _animatorController;
    [SerializeField]
    SLTrigger slTrigger;
    Zark PlayerScript;
    private void Start()
    {
        target = GameObject.FindWithTag("Player");
        PlayerScript = GameObject.FindWithTag("Player").GetComponent<Zark>();
        _animatorController = GetComponent<Animator>();
    }

    /// <summary>
    /// IsPlayerInSL stops the menu from reopening every frame while the player stays. It clears
    /// only on exit, so a second use needs leaving and re-entering.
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
                    _animatorController.Play("SavePointFire");
                    PlayerScript.RecieveHPMax0();
                    IsPlayerInSL = true;
                    DialogueMarkAnimator.SetBool("IsActive", false);
                    // SetTimer * 10 gives 1 s with the default 0.1.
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
    /// Only the Player-tagged object found at Start counts; other colliders are ignored.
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
