/*
 * Switches every Animator in AN between two clip sets when Global.BW changes, playing the clip at
 * the matching index from SpriteChanger0 when the flag turns on and from SpriteChanger1 when it
 * turns off.
 */
using UnityEngine;

public class AnimationChanger : MonoBehaviour {
    [SerializeField]
    private Animator[] AN;
    [SerializeField]
    private AnimationClip[] SpriteChanger0;
    [SerializeField]
    private AnimationClip[] SpriteChanger1;
    /// <summary>
    /// BW holds the last Global.BW value acted on, so the clips are played once per change rather
    /// than every frame.
    /// </summary>
    private bool BW;
    private int N;
    void Start()
    {
    }
    void Update()
    {
        if(Global.BW)
        {
            if(!BW)
            {
                foreach (Animator i in AN)
                {
                    // N pairs each Animator with the clip at the same index, so each clip array
                    // needs at least as many entries as AN.
                    i.Play(SpriteChanger0[N].name);
                    N++;
                }
                N=0;
                BW = true;
            }
        }
        else
        {
            if(BW)
            {
                foreach (Animator i in AN)
                {
                    i.Play(SpriteChanger1[N].name);
                    N++;
                }
                N=0;
                BW = false;
            }
        }
    }
}
