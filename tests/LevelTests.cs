/*
 * Drives the level generators and the room streamer through the test engine and checks what they
 * leave behind. The newer LevelGenerator writes each floor as a list of RoomInfo into GlobalMap
 * and moves the Out0 marker past it. The older LevelGeneratorOld clones tagged prefabs end to end
 * and fills enemy spawners. RoomsUpdater and RoomsDestroyer build and remove rooms by their
 * distance from the hero. Each test builds its scene from World's helpers, runs a fixed number of
 * frames, then reads GlobalMap or finds objects by name and tag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : World
{
    [Fact]
    public void LevelGeneratorChainsAFloorAndStoresItInTheGlobalMap()
    {
        // Out0 is where the chain begins: the first room's coordX checked below equals its x of
        // -10.
        Make("Out0", -10, 0);
        Make("Zark", 0, 1, null, "Player");
        Rooms rooms = Make("Rooms").AddComponent<Rooms>();
        // The widths 10, 20 and 40 differ, yet any order of the three challenge rooms gives the
        // same end sum checked below.
        rooms.BlocksWithChallenge = new[] { Scenes.Room("Cave", 10, false, false), Scenes.Room("Bridge", 20, false, false), Scenes.Room("Hall", 40, false, false) };
        rooms.BlocksForConnect = new[] { Scenes.Room("Passage", 5, false, false) };
        rooms.BossBlocks = new[] { Scenes.Room("BossRoom", 30, false, false) };
        rooms.AugmentationBlocks = new[] { Scenes.Room("Shrine", 7, false, false) };
        Make("LevelGenerator").AddComponent<LevelGenerator>().With("Roomz", rooms);

        Engine.Frames(10);

        List<RoomInfo> floor = GlobalMap.MapInfGlobal[0];
        // Five blocks alternate challenge and connector rooms, then the boss room and the
        // augmentation room close the floor.
        Assert.Equal(new[] { "BlocksWithChallenge", "BlocksForConnect", "BlocksWithChallenge", "BlocksForConnect", "BlocksWithChallenge", "BossBlocks", "AugmentationBlocks" },
            floor.Select(room => room.RoomType));
        // Three distinct indices mean no challenge room repeats while unused ones remain.
        Assert.Equal(3, floor.Where(room => room.RoomType == "BlocksWithChallenge").Select(room => room.RoomInd).Distinct().Count());
        Assert.Equal(-10, floor[0].coordX);
        // Each room starts where the previous one ends: -10 plus the three challenge widths, two
        // connector widths and the boss width gives 100 for the augmentation room.
        Assert.Equal(-10 + 10 + 20 + 40 + 5 + 5 + 30, floor[6].coordX);
        // Out0 is moved past the augmentation room's 7 units, to 107.
        Assert.Equal(floor[6].coordX + 7, GameObject.Find("Out0").transform.position.x);
        // Storing one floor advances the index from 0 to 1.
        Assert.Equal(1, GlobalMap.MapInfGlobalIndex);
    }

    [Fact]
    public void LevelGeneratorRepeatsChallengeRoomsOnceAllAreUsed()
    {
        Make("Out0", 0, 0);
        Make("Zark", 0, 1, null, "Player");
        Rooms rooms = Make("Rooms").AddComponent<Rooms>();
        rooms.BlocksWithChallenge = new[] { Scenes.Room("Cave", 10, false, false), Scenes.Room("Hall", 20, false, false) };
        rooms.BlocksForConnect = rooms.BossBlocks = rooms.AugmentationBlocks = new[] { Scenes.Room("Passage", 5, false, false) };
        // BlocksNumber 7 asks for more challenge slots than there are challenge prefabs.
        Make("LevelGenerator").AddComponent<LevelGenerator>().With("Roomz", rooms).With("BlocksNumber", 7);

        Engine.Frames(10);

        List<RoomInfo> challenges = GlobalMap.MapInfGlobal[0].Where(room => room.RoomType == "BlocksWithChallenge").ToList();
        // Seven blocks alternate into four challenge and three connector rooms, and each pair of
        // challenges uses both prefabs before either repeats.
        Assert.Equal(4, challenges.Count);
        Assert.NotEqual(challenges[0].RoomInd, challenges[1].RoomInd);
        Assert.NotEqual(challenges[2].RoomInd, challenges[3].RoomInd);
        // The boss and augmentation rooms bring the four challenges and three connectors to nine
        // entries.
        Assert.Equal(9, GlobalMap.MapInfGlobal[0].Count);
    }

    [Fact]
    public void LevelGeneratorOldChainsTaggedRoomsAndPlacesEnemies()
    {
        // The Start object's Out tag marks where the first clone attaches.
        Make("Start", 0, 0, null, "Out");
        Make("LevelGenerator").AddComponent<LevelGeneratorOld>()
            .With("BlocksWithChallenge", new[] { OldRoom("Cave", 10, "In", true), OldRoom("Hall", 20, "In", true) })
            .With("BlocksForConnect", new[] { OldRoom("Passage", 5, "In", false) })
            .With("BossBlocks", new[] { OldRoom("BossRoom", 30, "Untagged", false) })
            .With("AugmentationBlocks", new[] { OldRoom("Shrine", 7, "Untagged", false) })
            .With("Enemies", new[] { Engine.Prefab(Make("Slime", 0, 0, null, "Enemy")) });

        Engine.Frames(10);

        // Sorting by name makes the check independent of the random challenge order; three
        // connectors mean the chain opens and closes with one.
        Assert.Equal(new[] { "Cave(Clone)", "Hall(Clone)", "Passage(Clone)", "Passage(Clone)", "Passage(Clone)" },
            GameObject.FindGameObjectsWithTag("In").Select(room => room.name).OrderBy(name => name));
        // The chain runs connector, challenge, connector, challenge, connector, so the boss starts
        // at 5+10+5+20+5 = 45 whichever challenge comes first.
        Assert.Equal(5 + 10 + 5 + 20 + 5, GameObject.Find("BossRoom(Clone)").transform.position.x);
        Assert.Equal(5 + 10 + 5 + 20 + 5 + 30 + 7, GameObject.FindGameObjectWithTag("Out").transform.position.x);
        // Only the last Out marker, at 45+30+7 = 82, keeps its tag, so each earlier one is used up
        // once a room is attached to it.
        Assert.Single(GameObject.FindGameObjectsWithTag("Out"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("EnemySpawner"));
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(2, enemies.Length);
        // No spawners remain, and each enemy stands at its spawner's offset, one unit right of and
        // one up from its room's origin.
        foreach (string room in new[] { "Cave(Clone)", "Hall(Clone)" })
            Assert.Contains(enemies, enemy => enemy.transform.position.x == GameObject.Find(room).transform.position.x + 1 && enemy.transform.position.y == 1);
    }

    [Fact]
    public void LevelGeneratorOldRepeatsItsOnlyChallengeRoomInsteadOfHanging()
    {
        Make("Start", 0, 0, null, "Out");
        Make("LevelGenerator").AddComponent<LevelGeneratorOld>()
            .With("BlocksWithChallenge", new[] { OldRoom("Cave", 10, "In", false) })
            .With("BlocksForConnect", new[] { OldRoom("Passage", 5, "In", false) })
            .With("BossBlocks", new[] { OldRoom("BossRoom", 30, "Untagged", false) })
            .With("AugmentationBlocks", new[] { OldRoom("Shrine", 7, "Untagged", false) });

        // Running the frames on a worker with a five-second limit turns an endless search for an
        // unused challenge room into a failed assertion instead of a hung run.
        Assert.True(System.Threading.Tasks.Task.Run(() => Engine.Frames(10)).Wait(5000));
        // With a single challenge prefab, both challenge slots use Cave.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("In").Count(room => room.name == "Cave(Clone)"));
        Assert.NotNull(GameObject.Find("Shrine(Clone)"));
    }

    [Fact]
    public void RoomsNearTheHeroAreSpawnedAndFarOnesRemoved()
    {
        GameObject hero = Make("Zark", 0, 1, null, "Player");
        Rooms rooms = Make("Rooms").AddComponent<Rooms>();
        rooms.BlocksWithChallenge = new[] { Scenes.Room("Cave", 10, false, false) };
        rooms.BlocksForConnect = new[] { Scenes.Room("Passage", 5, false, false) };
        // The two entries stand 100 apart at x 50 and 150; with the hero at 0, only the first is
        // near enough to be built.
        GlobalMap.MapInfGlobal[0] = new List<RoomInfo> { new RoomInfo("BlocksWithChallenge", 0, 50, 0, 0, false), new RoomInfo("BlocksForConnect", 0, 150, 0, 0, false) };
        GlobalMap.MapInfGlobalIndex = 1;
        Make("RoomsUpdater", 0, 0, null, "RoomsUpdater").AddComponent<RoomsUpdater>().With("Roomz", new[] { rooms });
        // RoomsDestroyer sits on an object that no floor entry stands for, and the test expects
        // that object to be gone later.
        Make("Unlisted").AddComponent<RoomsDestroyer>();

        Engine.Frame();
        GameObject cave = GameObject.Find("Cave(Clone)");
        Assert.Equal(50, cave.transform.position.x);
        Assert.Null(GameObject.Find("Passage(Clone)"));
        // The IsExist flags in GlobalMap follow which entries currently have a built room.
        Assert.True(GlobalMap.MapInfGlobal[0][0].IsExist);
        Assert.False(GlobalMap.MapInfGlobal[0][1].IsExist);

        Engine.Frames(30);
        // Comparing with != uses Unity's overloaded equality, where a destroyed object counts as
        // null; Assert.NotNull would not see that.
        Assert.True(cave != null);
        Assert.Null(GameObject.Find("Unlisted"));

        // Moving to x 200 brings the second entry in range and leaves the first 150 away.
        hero.transform.position = new Vector3(200, 1, 0);
        Engine.Frames(20);
        Assert.True(cave != null);
        GameObject passage = GameObject.Find("Passage(Clone)");
        Assert.Equal(150, passage.transform.position.x);
        Assert.True(GlobalMap.MapInfGlobal[0][1].IsExist);

        // Building the near room and removing the far one do not happen together: the cave
        // survives the first 20 frames and is gone within the next 10.
        Engine.Frames(10);
        Assert.Null(GameObject.Find("Cave(Clone)"));
        Assert.False(GlobalMap.MapInfGlobal[0][0].IsExist);
        Assert.True(passage != null);
    }

    /// <summary>A room prefab of the older generator: tagged root, an "Out"-tagged marker at its far end, maybe an enemy spawner.</summary>
    static GameObject OldRoom(string name, float width, string tag, bool spawner)
    {
        GameObject room = Make(name, 0, 0, null, tag);
        // The marker at x = width is where the next room attaches, so room widths add up along the
        // chain.
        Make("Out", width, 0, room.transform, "Out");
        if (spawner) Make("EnemySpawner", 1, 1, room.transform, "EnemySpawner");
        return Engine.Prefab(room);
    }
}
