/*
 * Changes scenes through a scene-1 step. HelpLoad destroys the objects listed by ObjectsDestroyer,
 * loads scene index 1 and stores the target level. The object is kept across loads, so its Update
 * can then call DDOL.LoadLVL0 with that level once scene 1 is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoaderHelper : MonoBehaviour
{
    int LevelToLoad;
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // LevelToLoad = 0 means no load is pending, so level 0 cannot be queued this way. It is
        // reset right after use so the load runs only once.
        if (LevelToLoad > 0 && Application.loadedLevel == 1)
        {
            DDOL.LoadLVL0(LevelToLoad);
            LevelToLoad = 0;
        }
    }

    public static void HelpLoad0(int lvl)
    {
        // Needs an active object named LoaderHelper. Otherwise Find returns null and this line
        // throws, which LoadMenu uses to fall back to DDOL.
        GameObject.Find("LoaderHelper").GetComponent<LoaderHelper>().HelpLoad(lvl);
    }

    void HelpLoad(int lvl)
    {
        try
        {
            ObjectsDestroyer.DestroyGObjects0();
        }
        catch {}
        Application.LoadLevel(1);
        LevelToLoad = lvl;
    }

    public static void HelpDestroy0()
    {
        GameObject.Find("LoaderHelper").GetComponent<LoaderHelper>().HelpDestroy();
    }

    void HelpDestroy()
    {
        Destroy(gameObject);
    }
}
