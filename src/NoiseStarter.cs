/*
 * Plays the Noise2 animation state and the AudioSource each time Global.BW changes in either
 * direction. The volume is Global.music divided by volume_adjuster, so an adjuster of 2 gives half
 * the music volume.
 */
using UnityEngine;

public class NoiseStarter : MonoBehaviour
{
    [SerializeField]
    private AudioSource AudSou;

    /// <summary>
    /// The BW state last reacted to, so the effect plays once per change.
    /// </summary>
    private bool BW;

    private Animator _animatorController;

    public float volume_adjuster = 1f;

    void Start()
    {
        _animatorController = GetComponent<Animator>();
    }

    void Update()
    {
        AudSou.volume = Global.music/volume_adjuster;

        if (Global.BW)
        {
            if (!BW)
            {
               _animatorController.Play("Noise2");
               AudSou.Play();
               BW = true;
            }
        }
        else
        {
            if (BW)
            {
                _animatorController.Play("Noise2");
                AudSou.Play();
                BW = false;
            }
        }
    }
}
