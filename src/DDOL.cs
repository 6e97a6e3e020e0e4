/*
 * Keeps the listed objects alive across scene loads, then loads scene 2 after two frames. Static
 * helpers find the object named DDOL to load a level or to restore the player position saved in
 * Global.
 */
using UnityEngine;

public class DDOL : MonoBehaviour
{
    [SerializeField] private GameObject[] GO;
    int FramesToLoad = 2;
    void Start()
    {
        foreach (var mGO in GO)
        DontDestroyOnLoad(mGO);
    }
    void Update()
    {
        // FramesToLoad = 2 counts two Update frames before loading, then becomes -1 so the load
        // runs once.
        if (FramesToLoad > 0)
        {
            FramesToLoad--;
        }
        else if (FramesToLoad == 0) { 
            LoadLVL(2);
            FramesToLoad--;
        }
    }
    void LoadLVL(int lvl)
    {

        // Clears any pause, since timeScale persists across loads.
        Time.timeScale = 1;
        Application.LoadLevel(lvl);
        // Stops Update from loading again when this is called through LoadLVL0.
        FramesToLoad = -1;
        // The restore runs only when both saved coordinates are non-zero.
        if (Global.x != 0 && Global.y != 0)
        {
            LoadPosition0();
        }
    }
    public static void LoadLVL0(int lvl)
    {
        GameObject.Find("DDOL").GetComponent<DDOL>().LoadLVL(lvl);
    }
    void LoadPosition()
    {
        GameObject player = GameObject.FindWithTag("Player");
        player.transform.position = new Vector3(Global.x, Global.y, player.transform.position.z);
        // Zeroing the saved coordinates makes the restore happen once.
        Global.x = 0;
        Global.y = 0;
        Zark.HPSet0(Global.health);
        Time.timeScale = 1;
    }
    public static void LoadPosition0()
    {
        GameObject.Find("DDOL").GetComponent<DDOL>().LoadPosition();
    }
}
