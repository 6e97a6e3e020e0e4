using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Same music playback as MusicPlay, but swaps to AudClp_BW while Global.BW is true and back to
/// AudClp when it turns false. Each swap restarts the clip.
/// </summary>
public class MusicPlay_BW : MusicPlay
{
    [SerializeField]
    private AudioClip AudClp_BW;

    /// <summary>
    /// The BW state last applied, so a clip is swapped only once per change of Global.BW.
    /// </summary>
    private bool BW;

    private new void Start()
    {
        AudSou.clip = AudClp;
        AudSou.Play();
    }

    new void Update()
    {
        // volume_adjuster is changed from outside by MusicPlayerChanger to cross-fade between
        // players.
        AudSou.volume = Global.music*volume_adjuster;

        if (Global.BW)
        {
            if (!BW)
            {
                AudSou.clip = AudClp_BW;
                AudSou.Play();
                BW = true;
            }
        }
        else
        {
            if (BW)
            {
                AudSou.clip = AudClp;
                AudSou.Play();
                BW = false;
            }
        }
    }
}
