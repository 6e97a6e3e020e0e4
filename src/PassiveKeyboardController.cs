/*
 * Switches the pause menu on and off with Escape, setting Time.timeScale to 0.01 while paused and
 * back to 1. TimerS blocks repeats while the key is held.
 */
using UnityEngine;

public class PassiveKeyboardController : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseMenu;

    private float TimerS;

    private bool pauseActive;

    void Start()
    {

    }

    void Update()
    {
        if (TimerS > 0)
        {
            TimerS -= Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.Escape) && TimerS <= 0)
        {
            if (!pauseActive)
            {
                // Time.deltaTime is scaled by timeScale. At 0.01, these 0.0025 scaled seconds last
                // about 0.25 real seconds, the same as the unpause delay. A timeScale of zero
                // would stop this countdown.
                TimerS = 0.0025f;
                Time.timeScale = 0.01f;
            }
            else
            {
                TimerS = 0.25f;
                Time.timeScale = 1f;
            }
            pauseMenu.SetActive(!pauseMenu.activeSelf);
            pauseActive = !pauseActive;
        }
    }
}
