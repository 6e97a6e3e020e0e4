/*
 * Reads the keyboard and the Horizontal axis each frame and forwards them to a Player, ignoring
 * everything once Death is set. X toggles Global.BW with a 1.5 s cooldown and closes the open
 * dialogue and SLManager menu.
 */
using UnityEngine;

public class PlayerKeyboardController : MonoBehaviour {
    public Player Player;
    bool BW;
    float TimerS;
    private void Start()
    {
        // Falls back to a Player on the same object when none is assigned in the inspector.
        Player = Player == null ? GetComponent<Player>() : this.Player;
        if (Player == null)
        {
            Debug.LogError("Player not set to controller");
        }
    }
    void Update()
    {
        if (TimerS > 0)
        {
            TimerS -= Time.deltaTime;
        }
        if (Player != null && Player.Death == false)
        {
            // A key or a positive axis value both count. Calling MoveRight every frame while held
            // keeps the walk cooldown refilled.
            if (Input.GetKey(KeyCode.D)||(Input.GetAxis("Horizontal") > 0))
            {
                Player.MoveRight();
            }
            if (Input.GetKey(KeyCode.A) || (Input.GetAxis("Horizontal") < 0))
            {
                Player.MoveLeft();
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Player.Jump();
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                Player.BMIdleA();
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                Player.BMAttack();
            }
            if (Input.GetKeyDown(KeyCode.Z))
            {
                Player.GetDialogueActivate();
            }
            // TimerS blocks repeat toggles for 1.5 s. The local BW copy is what gets written to
            // Global.BW.
            if (Input.GetKeyDown(KeyCode.X)&& TimerS <=0f)
            {
                BW = !BW;
                Debug.Log(BW);
                Global.BW = BW;
                TimerS = 1.5f;
                // Both lookups expect a DialogueManager and an SLManager in the scene.
                FindObjectOfType<DialogueManager>().EndDialogue();
                FindObjectOfType<SLManager>().EndSL();
            }
        }
    }
}
