// One test for each job of DESIGN.md, through the example's scenes.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a fresh save folder on the intro scene, drives the game with frame and
/// input commands, and checks scene names, positions, shown texts and the save file.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void J01_StartCreatesTheSaveThenFindsIt()
    {
        // The first frame has to pass before the status text and 1.save are checked.
        Run("wait 1");
        Assert.Equal("Save Data: NO SAVE FOUND (Fresh Save created)", Text("SaveStatus"));
        Assert.True(File.Exists(Path.Combine(Dir, "1.save")));
        Assert.Equal(6, dataManager.Instance.worldObject.points.Count);
        Assert.Equal(KeyCode.Q, dataManager.Instance.controlsDict["keyButton2"]);
        // Starting again on the same folder must now find the save written above, which already
        // reports one run.
        Game.Start(Dir);
        Run("wait 1");
        Assert.Equal("Save Data: FOUND (1 runs)", Text("SaveStatus"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void J02_CommandLineLoadsControlsAndWorldFiles()
    {
        // Every quoted D in the controls becomes L and every Sweep in the levels becomes Swirl, so
        // D should no longer move on the map but L should.
        Write("keys.json", "controls.json", "\"D\"", "\"L\"");
        Write("world.json", "levels.json", "\"Sweep\"", "\"Swirl\"");
        Run("wait 1", "type controls keys", "type world world.json");
        Assert.Equal("CONTROLS DATA: keys.json", Text("ControlsStatus"));
        Assert.Equal("LEVELS DATA: world.json", Text("LevelStatus"));
        // D now leaves the player at x 0, so the title still shows the renamed start point, Swirl.
        Map("D");
        Assert.Equal("Swirl", Text("LevelTitle"));
        Assert.Equal(0, Player.x, 0.5);
        // L takes the step D took by default, one map step of 30 units along x.
        Run("press L", "wait 40");
        Assert.Equal(30, Player.x, 0.5);
    }

    [Fact]
    public void J03_WalkingTheMapChangesMarkersAndInfoBoard()
    {
        Map();
        // Names must be longer than Marker itself, so the bare Marker object is left out and only
        // active directional markers count.
        string[] Markers() => Host.Objects.Where(o => o.name.StartsWith("Marker") && o.name.Length > 6 && o.activeSelf).Select(o => o.name).ToArray();
        Assert.Equal("Sweep", Text("LevelTitle"));
        Assert.Equal(new[] { "MarkerPosX" }, Markers());
        Assert.Equal(new[] { "Sweep", "Bombs", "Crush", "Zone" },
            All<mapPointScript>().Where(p => p.pointActive).Select(p => p.labelIndex.text));
        // D then W makes two 30-unit steps, +x then +z, ending at (30, 0, 30) on the Bombs point.
        Run("press D", "wait 40", "press W", "wait 40");
        Near(new Vector3(30, 0, 30), Player);
        Assert.Equal("Bombs", Text("LevelTitle"));
        Assert.StartsWith("Collect orbs", Text("LevelDescription"));
        Assert.Equal(new[] { "MarkerNegZ" }, Markers());
        // A short leftward mouse turn swings the info screen slightly negative, which eulerAngles
        // reports wrapped into 340 to 360.
        Run("mouse -1 0 0", "wait 3", "mouse 0 0 0");
        Assert.InRange(GameObject.Find("InfoScreen").transform.eulerAngles.y, 340, 360);
    }

    [Fact]
    public void J04_SpaceOnALevelLoadsItsPresetAndSavesThePoint()
    {
        Map("D");
        // Space at the point reached by D alone must not leave the map within 70 frames.
        Run("press Space", "wait 70");
        Assert.Equal("levelSelect", Host.SceneName);
        Run("press W", "wait 40", "press Space", "wait 100");
        Assert.Equal("sss", Host.SceneName);
        Assert.Equal("bombs", Preset.name);
        Assert.Equal("orbs", Preset.vars.s.Find(x => x.label == "scoreMode").value);
        Assert.Equal(new[] { "growBomb", "spikeBomb" }, Preset.spawns.Select(s => s.name));
        Assert.Equal(3, GameObject.Find("OrbHolder").transform.childCount);
        // Once Bombs has started, both the saved point index and the saved level index must be 2.
        Assert.Equal((2, 2), (Save().indexPointCurrent, Save().indexLevelCurrent));
    }

    [Theory]
    [InlineData("", 25, -20)]
    [InlineData("DDD", 0, 0)]
    public void J05_ArenaIsBuiltFromThePreset(string steps, int tiles, float modelY)
    {
        // The default point builds 25 tiles with the ground model at y -20, the DDD point none
        // with the model at 0; walls, score board and jump bars sit the same in both.
        Play(steps);
        Assert.Equal(tiles, All<tileGroundScript>().Count());
        Assert.Equal(modelY, GameObject.Find("ModelGround").transform.position.y);
        Assert.Equal(new Vector3(0, -1, 11.5f), GameObject.Find("WallTop").transform.position);
        Assert.Equal(new Vector3(20, 5, 3), GameObject.Find("WallTop").transform.localScale);
        Assert.Equal(new Vector3(-14.5f, -1.5f, 0), GameObject.Find("ScoreLeft").transform.position);
        Assert.Equal(new[] { 13f, -13f }, All<JumpProgressScript>().Select(j => j.transform.position.x));
        Assert.Equal(1.5, Player.y, 0.1);
    }

    [Fact]
    public void J06_KeysMoveMouseTurnsJumpsRechargeAndShow()
    {
        Play();
        PlayerController player = Find<PlayerController>();
        // Holding W for 30 frames at the default speed of 10 (checked in J08) covers 5 units,
        // which fits frames of 1/60 second.
        Run("down W", "wait 30", "up W");
        Assert.Equal(5, Player.z, 0.5);
        // After a mouse move of 18 for one frame, S held for 30 frames takes the player to x -5,
        // so the turn leaves it facing +x.
        Run("mouse 18 0 0", "wait 1", "mouse 0 0 0", "down S", "wait 30", "up S");
        Assert.Equal(-5, Player.x, 0.5);
        float Block(int i) => All<JumpProgressScript>().First().progressBlocks[i].transform.localPosition.y;
        // Three Space presses use up every jump; the first bar is then partly refilled and the
        // second is still at its empty height of 0.3.
        Run("press Space", "wait 40", "press Space", "wait 40", "press Space", "wait 5");
        Assert.Equal(0, player.currNumJumps);
        Assert.InRange(Block(0), 0.31f, 1.79f);
        Assert.Equal(0.3f, Block(1), 2);
        // Each jump returns within 90 frames with its bar at the full height of 3, and the second
        // takes more than 55 frames after the first.
        Until(() => player.currNumJumps == 1, 90);
        Assert.Equal(3, Block(0));
        Assert.True(Until(() => player.currNumJumps == 2, 90) > 55);
        Assert.Equal(3, Block(1));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void J07_TeleportLandsOnReleaseWhereTheCubeShowedAndEFires()
    {
        Play();
        GameObject cube = Find<PlayerController>().hoverCube;
        // With Q held and the mouse input 0 0 0.05, the hover cube shows at (5, 1.5, 5) while the
        // player stays at the origin.
        Run("down Q", "mouse 0 0 0.05", "wait 10", "mouse 0 0 0");
        Assert.True(cube.GetComponent<MeshRenderer>().enabled);
        Near(new Vector3(0, 1.5f, 0), Player);
        Near(new Vector3(5, 1.5f, 5), cube.transform.position);
        Vector3 shown = cube.transform.position;
        // Releasing Q puts the player where the cube was shown and hides the cube.
        Run("up Q", "wait 1");
        Near(shown, Player, 0.1f);
        Assert.False(cube.GetComponent<MeshRenderer>().enabled);
        Run("press E", "wait 5");
        // E must leave exactly one projectile under Projectiles, higher than the player.
        Transform shot = Assert.Single(GameObject.Find("Projectiles").transform.Cast<Transform>());
        Assert.True(shot.position.y > Player.y);
    }

    [Fact]
    public void J08_APhaseEndsAfterItsDurationAndRefreshesTheArena()
    {
        Play();
        ScoreController score = Find<ScoreController>();
        Assert.Equal(10, Find<PlayerController>().moveSpeed);
        // The first phase ends at a raw score of 5; the preset then records phase 1 and the player
        // speed rises from 10 to 14.
        Until(() => score.currentPhase == 1);
        Assert.Equal(5, score.rawScore, 0.02);
        Assert.Equal(1, Preset.score.currentPhase);
        Assert.Equal(14, Find<PlayerController>().moveSpeed);
        // One more frame puts every ground tile into falling mode and makes the top score read
        // 5.0.
        Run("wait 1");
        Assert.All(All<tileGroundScript>(), t => Assert.True(t.fallingTiles));
        Assert.StartsWith("5.0", Text("ScoreTop"));
    }

    [Fact]
    public void J09_ATouchedTileCountsDownDropsAndComesBack()
    {
        // Turns falling tiles on and cuts tileSpawnDelay from 3 to 0.25 in the loaded presets.
        Presets("{\"label\": \"enableFallingTiles\", \"value\": false}", "{\"label\": \"enableFallingTiles\", \"value\": true}",
            "\"tileSpawnDelay\", \"value\": 3", "\"tileSpawnDelay\", \"value\": 0.25");
        Play();
        // The tile whose parent sits at the origin is the one under the player at the start.
        tileGroundScript tile = All<tileGroundScript>().First(t => t.transform.parent.position == Vector3.zero);
        BoxCollider box = tile.transform.parent.GetComponent<BoxCollider>();
        Assert.Equal("touched", tile.transform.parent.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.InRange(tile.delayIndicator.transform.localScale.x, 0.1f, 0.9f);
        Assert.InRange(Until(() => !box.enabled), 10, 60);
        // The collider comes back after 14 to 16 frames, about 0.25 seconds at 60 frames a second,
        // and the material returns to tile.
        Assert.InRange(Until(() => box.enabled), 14, 16);
        Assert.Equal("tile", tile.transform.parent.GetComponent<MeshRenderer>().sharedMaterial.name);
        // The player has fallen through the open tile, so the run ends on the lose screen.
        Assert.True(Player.y < 0);
        Until(() => Host.SceneName == "loseScreen");
    }

    [Theory]
    [InlineData("", "basicWalls")]
    [InlineData("DW", "growBomb spikeBomb")]
    [InlineData("DDS", "crusher")]
    public void J10_ObstaclesSpawnFromThePreset(string steps, string kinds)
    {
        // Sixty frames in, only the preset's own kinds must exist, once each and in the listed
        // order, with (Clone) removed from the copied names.
        Play(steps);
        Run("wait 60");
        string[] all = { "basicWalls", "growBomb", "spikeBomb", "crusher" };
        Assert.Equal(kinds.Split(' '), Host.Objects.Select(o => o.name.Replace("(Clone)", "")).Where(all.Contains));
        Assert.All(All<obsScriptBasicWalls>(), w => Assert.Equal(("Crushable", "orb"), (w.tag, w.orb.name)));
        Assert.All(All<obsScriptSpikeBomb>(), b => Assert.NotNull(b.orb));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void J11_RStopsTimeKeepsTheScoreAndShowsTheLoseScreen()
    {
        Play();
        // R at frame 60 freezes time: the final score equals the live score and stays the same
        // through 40 more frames.
        Run("wait 60", "press R");
        ScoreController score = Find<ScoreController>();
        float final = (float)SettingsScript.Instance.Vars["finalScore"];
        Assert.Equal(score.rawScore, final);
        Assert.Equal(0, Time.timeScale);
        Run("wait 40");
        Assert.Equal(final, score.rawScore);
        // The camera widens past a field of view of 60, and the lose screen follows 145 to 155
        // frames after R.
        Assert.True(Camera.main.fieldOfView > 60);
        Assert.InRange(40 + Until(() => Host.SceneName == "loseScreen"), 145, 155);
    }

    [Fact]
    public void J12_LoseScreenRecordsTheRunAndPlaysAgain()
    {
        Play();
        // Left alone, the run ends by itself with a final score between 5.5 and 7, shown with
        // three decimals.
        Until(() => Host.SceneName == "loseScreen");
        Run("wait 1");
        float final = (float)SettingsScript.Instance.Vars["finalScore"];
        Assert.InRange(final, 5.5f, 7);
        Assert.Equal(final.ToString("F3"), Text("Score"));
        // The save holds one entry for level 1, with one run and the final score as its best.
        SaveDataLevelElement level = Assert.Single(Save().levelProgress);
        Assert.Equal((1, 1, final), (level.levelid, level.numRuns, level.personalBest));
        // PlayGame restarts at phase 0 and speed 10; after a second loss, OpenOptions returns to
        // the map with two runs saved.
        Run("click PlayGame", "wait 90");
        Assert.Equal("sss", Host.SceneName);
        Assert.Equal(0, Find<ScoreController>().currentPhase);
        Assert.Equal(10, Find<PlayerController>().moveSpeed);
        Assert.Equal(0, Host.Errors);
        Lose();
        Run("click OpenOptions", "wait 70");
        Assert.Equal("levelSelect", Host.SceneName);
        Assert.Equal(2, Save().levelProgress[0].numRuns);
    }

    [Fact]
    public void J13_MenuPagesAndTerminalChangeTheShownSettings()
    {
        Play();
        Run("press Escape", "wait 1");
        Assert.Equal("menu", Host.SceneName);
        Assert.StartsWith("page 0/1\n\nplayerMoveSpeed - 10\n", Text("PresetContents"));
        Run("type playerMoveSpeed 3", "wait 1");
        Assert.Contains("playerMoveSpeed - 3\n", Text("PresetContents"));
        // LeftArrow from page 0 wraps around to page 1 of 1, and RightArrow wraps back.
        Run("press LeftArrow");
        Assert.StartsWith("page 1/1\n\nscoreArea - 0.5\n", Text("PresetContents"));
        Run("press RightArrow");
        Assert.StartsWith("page 0/1", Text("PresetContents"));
        Run("click PlayGame", "wait 1");
        Assert.Equal("sss", Host.SceneName);
    }

    [Fact]
    public void J14_TheSaveKeepsThePointBestAndRunsAcrossRestarts()
    {
        // D, D, S leads to the Crush point at (60, 0, -30), where a lost run gives a final score
        // of 1.
        Play("DDS");
        Lose();
        float final = (float)SettingsScript.Instance.Vars["finalScore"];
        Assert.Equal(1, final);
        // After a restart the map opens on that saved point, with one run and a best of 1.000.
        Game.Start(Dir);
        Map();
        Near(new Vector3(60, 0, -30), Player);
        Assert.Equal("Crush", Text("LevelTitle"));
        Assert.Equal(("1", "1.000"), (Text("NumRuns"), Text("PersonalBest")));
    }
}
