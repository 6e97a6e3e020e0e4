/*
 * Swaps the sprites of every listed renderer between two sets whenever Global.BW changes:
 * SpriteChanger0 while it is true and SpriteChanger1 while it is false.
 */
using UnityEngine;

public class TextureChanger : MonoBehaviour {

    [SerializeField] private SpriteRenderer[] SR;
    [SerializeField] private Sprite[] SpriteChanger0;
    [SerializeField] private Sprite[] SpriteChanger1;

    /// <summary>
    /// Holds the last state applied, so sprites are reassigned only when Global.BW changes. Because
    /// it starts false, nothing is swapped until Global.BW first becomes true.
    /// </summary>
    bool BW;

    int N;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Global.BW)
        {
            if (!BW)
            {
                foreach (SpriteRenderer spriteRenderer in SR)
                {
                    // Both sprite arrays are matched to SR by index, so each needs at least as
                    // many entries as SR. N goes back to 0 after the pass.
                    spriteRenderer.sprite = SpriteChanger0[N];
                    N++;
                }
                N = 0;
                BW = true;
            }
        }
        else
        {
            if (BW)
            {
                foreach (SpriteRenderer spriteRenderer in SR)
                {
                    spriteRenderer.sprite = SpriteChanger1[N];
                    N++;
                }
                N = 0;
                BW = false;
            }
        }
    }
}
