/*
 * Reads input every frame and passes it to the Zark component while Zark exists and is not dead.
 * The X key flips the BW flag, copies it into Global.BW, and closes the open dialogue and SL
 * sequence. A 1.5 second cooldown in TimerS limits how often X works.
 */
using UnityEngine;

public class ZarkKeyboardController : MonoBehaviour
{
    public Zark Zark;
    bool BW = false;
    float TimerS;

    private void Start()
    {
        Zark = (Zark == null) ? GetComponent<Zark>() : Zark;

        if (Zark == null)
        {
            Debug.LogError("Zark not set to controller");
        }
    }

    private void Update()
    {



        // The cooldown counts down even while Zark is dead or missing.
        if (TimerS > 0)
        {
            TimerS -= Time.deltaTime;
        }


        if (Zark != null && !Zark.Death)
        {

            // Zark stores the raw axis value, and its sign picks the move call. An axis of exactly
            // zero calls neither MoveRight nor MoveLeft.
            Zark.horizontal = Input.GetAxis("Horizontal");

            if (Input.GetAxis("Horizontal") > 0)
            {
                Zark.MoveRight();
            }
            if (Input.GetAxis("Horizontal") < 0)
            {
                Zark.MoveLeft();
            }

            if (Input.GetButtonDown("Jump"))
            {
                Zark.jump = true;
                Zark.Jump();
            }

            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                Zark.TeleJump();
            }

            if (Input.GetButtonDown("Fire"))
            {
                Zark.ShotAttack();
            }


            if (Input.GetKeyDown(KeyCode.Z))
            {
                Zark.GetDialogueActivate();
            }


            // Example: pressing X with TimerS at 0 sets TimerS to 1.5, so any X press in the next
            // 1.5 seconds is ignored.
            if(Input.GetKeyDown(KeyCode.X) && TimerS <= 0)
            {
                BW = !BW;
                Debug.Log(BW);
                Global.BW = BW;
                TimerS = 1.5f;
                FindObjectOfType<DialogueManager>().EndDialogue();
                FindObjectOfType<SLManager>().EndSL();
            }
        }

    }
}
