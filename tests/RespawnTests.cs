/*
 * Runs the registered scenes as the game does: scene 0, a click on New Game, then play. It checks
 * what DeadMenu and PauseMenu do on Respawn and ExitInMainMenu, driving the game through
 * Program.Run commands and direct calls. It then checks the loaded scene, Zark's lives and active
 * state, the HUD and menus, the save file in the test's own folder, and that GlobalMap keeps the
 * floor made at the start.
 */
using UnityEngine;
using Xunit;

public class RespawnTests : World
{
    static Zark Level()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
        // Ten frames after New Game give the level time to load and place the Player-tagged Zark.
        Program.Run("click Menu NewGame");
        Engine.Frames(10);
        return GameObject.FindWithTag("Player").GetComponent<Zark>();
    }

    [Fact]
    public void DeadMenuRespawnsZarkAndReloadsTheLevel()
    {
        Zark zark = Level();
        // Lava damage kills him outright and opens the dead menu.
        zark.RecieveDamageFromLava0();
        GameObject deadMenu = GameObject.FindWithTag("DeadMenu");
        Assert.False(zark.gameObject.activeSelf);

        // Respawn acts at once on the same Zark, and the level reload follows over the next
        // frames.
        deadMenu.GetComponent<DeadMenu>().Respawn();
        Assert.True(zark.gameObject.activeSelf);
        Assert.Equal(zark.maxlives, zark.Lives);
        Assert.False(deadMenu.activeSelf);
        Assert.True(GameObject.Find("Dialogue").activeSelf);

        Engine.Frames(10);
        // The reload lands on scene 2 with a new Zark at 4 lives.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(4, GameObject.FindWithTag("Player").GetComponent<Zark>().Lives);
        Assert.Null(GameObject.FindWithTag("DeadMenu"));
        RoomsAroundTheHero();

        // Standing on the save point lets the Z key open the save menu.
        GameObject.FindWithTag("Player").transform.position = Object.FindObjectOfType<SavePoint>().transform.position;
        Engine.Frames(2);
        Program.Run("keys Z 2");
        Program.Run("click SaveMenu Save");
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Saves, "Saves", "save0.sv")));
        Program.Run("click SaveMenu XButton");
        Program.Run("keys Escape 1");
        Program.Run("click PauseMenu ExitInMainMenu");
        // Leaving for the main menu loads scene 0 and drops the HUD.
        Assert.Equal(0, Application.loadedLevel);
        Assert.Null(GameObject.Find("HUD"));

        Program.Run("click Menu LoadGame");
        Program.Run("click LoadMenu Load");
        Engine.Frames(10);
        Program.Run("keys Escape 1");
        Program.Run("click PauseMenu Respawn");
        Engine.Frames(10);
        RoomsAroundTheHero(); // the loaded floor comes back too
    }

    /// <summary>The floor made once is still the only one, and its rooms stand around the hero again.</summary>
    static void RoomsAroundTheHero()
    {
        Engine.Frames(50);
        Assert.Equal(1, GlobalMap.MapInfGlobalIndex);
        Assert.NotNull(Object.FindObjectOfType<RoomsDestroyer>());
        // A hero standing at y of about 1 shows the rooms under him were built again.
        Assert.Equal(1f, GameObject.FindWithTag("Player").transform.position.y, 1);
    }

    [Fact]
    public void PauseMenuRespawnKeepsALivingZarkActiveWithFullLives()
    {
        Zark zark = Level();
        // 100 damage costs one life and leaves Zark alive, so the pause menu's Respawn has a
        // living hero to restore to 4.
        zark.RecieveDamage0(100);
        Program.Run("keys Escape 1");
        Assert.Equal(3, zark.Lives);

        GameObject.Find("PauseMenu").GetComponent<PauseMenu>().Respawn();
        Assert.True(zark.gameObject.activeSelf);
        Assert.Equal(4, zark.Lives);
        Assert.True(GameObject.Find("Dialogue").activeSelf);
    }

    [Fact]
    public void ExitInMainMenuReturnsToSceneZeroAndClearsTheFloors()
    {
        Level().RecieveDamageFromLava0();
        Program.Run("click DeadMenu ExitInMainMenu");
        Assert.Equal(0, Application.loadedLevel);
        // Exiting resets the floor index and empties the first floor.
        Assert.Equal(0, GlobalMap.MapInfGlobalIndex);
        Assert.Empty(GlobalMap.MapInfGlobal[0]);
        Assert.Null(GameObject.Find("HUD"));
        Assert.NotNull(GameObject.Find("Menu"));
    }
}
