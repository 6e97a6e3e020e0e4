using System;
using UnityEngine;

/// <summary>
/// Death screen actions for respawning in the current scene or leaving to the main menu.
/// </summary>
public class DeadMenu : Menu
{
    [SerializeField] private GameObject player;
    private float x;

    public void Respawn()
    {
        try {
            // A dead hero is inactive and not found, so the catch path re-toggles the object and
            // respawns with false; a destroyed one throws here and is left alone there. The Zark
            // hero is respawned where the Player one is not found.
            x = player.transform.position.x;
                try { Player.Respawn0(true); } catch { Zark.Respawn0(true); }
        } catch { 
                if (player != null) player.SetActive(!player.activeSelf);
                try { Player.Respawn0(false); } catch { Zark.Respawn0(false); }
        }
        
        // The scene to reload is the one that is open now.
        Global.location = Application.loadedLevel;
        this.gameObject.SetActive(!this.gameObject.activeSelf);
        try{
            // Falls back to loading through DDOL when LoaderHelper fails.
            LoaderHelper.HelpLoad0(Global.location);
        }
        catch {
            DDOL.LoadLVL0(Global.location);
        }
        if (player != null) player.transform.position = new Vector3(0, 0, player.transform.position.z);
    }
    public void ExitInMainMenu()
    {
            Time.timeScale = 1;
            Application.LoadLevel(0);
            // Only the first MapInfGlobalIndex map entries are cleared before the index is reset
            // to 0.
            for (int i = 0; i < GlobalMap.MapInfGlobalIndex; i++) {
                GlobalMap.MapInfGlobal[i].Clear();
            }
            GlobalMap.MapInfGlobalIndex = 0;
       
            ObjectsDestroyer.DestroyGObjects0();

            try
            {
                LoaderHelper.HelpDestroy0();
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        
    }
}
