/*
 * Plays one clip from the start and sets its volume each frame to Global.music times
 * volume_adjuster.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicPlay : MonoBehaviour
{
    public AudioClip AudClp;
    public AudioSource AudSou;
    public float volume_adjuster = 1f;

    private void Start()
    {
        AudSou.clip = AudClp;
        AudSou.Play();
    }

    void Update()
    {
        AudSou.volume = Global.music*volume_adjuster;
    }
}
