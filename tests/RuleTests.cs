// The rules the jobs rest on, each path once.
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test checks a single rule, either by calling game methods directly or by changing the
/// bundled files before play.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void PresetLayersDefaultThenPresetThenPhaseChanges()
    {
        Run("wait 1");
        // Loading sweep at phase 2 layers defaults, preset values and phase changes: walls move at
        // 6 with timer 2, and orbs kill on fail.
        SettingsScript.Instance.loadPresetJSON("arena", "sweep", 2, true);
        SpawnObjectElement walls = Assert.Single(Preset.spawns);
        Assert.Equal(4, Var(Preset.vars, "tileSize"));
        Assert.Equal(2, Var(walls.vars, "width"));
        Assert.True(Flag(walls.vars, "spawnOrbs"));
        Assert.True(Flag(Preset.vars, "pickupOrbsKillOnFail"));
        Assert.Equal((6f, 2f), (Var(walls.vars, "moveSpeed"), Var(walls.vars, "timer")));
        Assert.Equal(2, Preset.score.currentPhase);
        // Reloading at phase 0 drops the phase changes, so the flag is false again and walls move
        // at 4.
        SettingsScript.Instance.loadPresetJSON("arena", "sweep", 0, true);
        Assert.False(Flag(Preset.vars, "pickupOrbsKillOnFail"));
        Assert.Equal(4, Var(Preset.spawns[0].vars, "moveSpeed"));
        Assert.Equal(0, Preset.score.currentPhase);
    }

    [Fact]
    public void UpdateCheckVarsUpdatesKnownLabelsAndAddsNewOnes()
    {
        VarsClass target = new VarsClass(), update = new VarsClass();
        target.f.Add(new FloatElement("a", 1));
        target.s.Add(new StringElement("m", "x"));
        update.f.AddRange(new[] { new FloatElement("a", 2), new FloatElement("b", 3) });
        update.s.Add(new StringElement("m", "y"));
        update.b.Add(new BoolElement("on", true));
        // Labels found in both take the update's value, new labels are appended in order, and the
        // float, string and bool lists are merged separately.
        SettingsScript.Instance.UpdateCheckVars(target, update);
        Assert.Equal(new[] { ("a", 2f), ("b", 3f) }, target.f.Select(e => (e.label, e.value)));
        Assert.Equal(("m", "y"), (Assert.Single(target.s).label, target.s[0].value));
        Assert.Equal(("on", true), (Assert.Single(target.b).label, target.b[0].value));
        Assert.NotSame(update.f[1], target.f[1]);
    }

    /// <summary>
    /// A // comment is removed with the spaces before it, the line break (CR LF or LF) and the next
    /// line's indentation, so the lines join.
    /// </summary>
    [Theory]
    [InlineData("{\"a\": 1}", "{\"a\": 1}")]
    [InlineData("{ \"a\": 1, // one\r\n  \"b\": 2 // two\n}", "{ \"a\": 1,\"b\": 2}")]
    public void StripCommentsDropsLineEndsAfterSlashesAndJoinsLines(string json, string stripped) =>
        Assert.Equal(stripped, dataManager.Instance.stripComments(json));

    [Fact]
    public void CommandLineWarnsOnBadLinesAndMissingFilesAndFailsOnAnUnknownKey()
    {
        // The bad copy names F13 where the bundled controls name W.
        Write("bad.json", "controls.json", "\"W\"", "\"F13\"");
        // One word and three words both warn that two arguments are needed, and a missing file
        // also warns; none of these counts as an error.
        Run("wait 1", "type controls", "type controls bad extra", "type controls missing", "wait 1");
        string log;
        // ReadWrite sharing lets the read succeed while another handle still has the log open for
        // writing.
        using (var file = new FileStream(Path.Combine(Dir, "Player.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            log = new StreamReader(file).ReadToEnd();
        Assert.Equal(2, log.Split("Warning: Input Line requires 2 arguments").Length - 1);
        Assert.Contains("Warning: The JSON file was NOT found", log);
        Assert.Equal(0, Host.Errors);
        // Loading the bad file counts one error and keeps the default controls, so D still moves
        // 30 along x.
        Run("type controls bad");
        Assert.Equal(1, Host.Errors);
        Assert.Equal("CONTROLS DATA: default", Text("ControlsStatus"));
        Map("D");
        Assert.Equal(30, Player.x, 0.5);
    }

    [Fact]
    public void TerminalParsesByTypeIgnoresBadValuesAndRunsChains()
    {
        Play();
        Run("press Escape", "wait 1");
        Hashtable vars = SettingsScript.Instance.Vars;
        Run("type playerMoveSpeed 2.5;playerTeleport false");
        Assert.Equal((2.5f, false), ((float)vars["playerMoveSpeed"], (bool)vars["playerTeleport"]));
        // fast is not a float, 1 is not a bool and nosuch is unknown, so none of them changes
        // anything; tileSize takes 4 and the extra 5 is ignored.
        Run("type playerMoveSpeed fast;playerTeleport 1;nosuch 3;tileSize 4 5");
        Assert.Equal((2.5f, false, 4f), ((float)vars["playerMoveSpeed"], (bool)vars["playerTeleport"], (float)vars["tileSize"]));
        Assert.False(vars.Contains("nosuch"));
        // A space after the semicolon still runs load preset2, whose values then set 7 tiles,
        // speed 10 and falling tiles on.
        Run("type playerTeleport true; load preset2");
        Assert.Equal("Current Preset: 2", Text("CurrentPreset"));
        Assert.Equal((7f, 10f, true), ((float)vars["numberOfTiles"], (float)vars["playerMoveSpeed"], (bool)vars["enableFallingTiles"]));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void PresetFilesReadPointDecimalsInAnyCultureAndSkipEmptyLines()
    {
        Play();
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The menu reads the preset files under German culture, whose decimal comma must not
        // change 0.5 as written.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Run("press Escape", "wait 1"); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(0.5f, SettingsScript.Instance.Vars["scoreArea"]);
        // A trailing empty line is appended to preset1, and loading it must still give no errors.
        Find<MainMenuScript>().filePreset1 = new TextAsset(Bundled("preset1.txt") + "\n");
        Run("type load preset1");
        Assert.Equal("Current Preset: 1", Text("CurrentPreset"));
        Assert.Equal(0, Host.Errors);
    }

    [Theory]
    [InlineData("-1", 2, 6)]
    [InlineData("1", 0, 4)]
    public void PhasesLoopAfterTheLastUnlessItsDurationIsMinusOne(string last, int phase, float wallSpeed)
    {
        // Phase durations of 5 become 1 and the last phase gets the tested duration, so by a raw
        // score of 3.5 it shows where the phases end up.
        Presets("\"duration\": 5", "\"duration\": 1",
            "\"duration\": -1, \"countBackwards\": false, \"tags\": [\"self\", \"walls\"]",
            "\"duration\": " + last + ", \"countBackwards\": false, \"tags\": [\"self\", \"walls\"]",
            "{\"label\": \"enableFallingTiles\", \"value\": true}", "{\"label\": \"enableFallingTiles\", \"value\": false}");
        Play();
        ScoreController score = Find<ScoreController>();
        Until(() => score.rawScore >= 3.5f);
        Assert.Equal(phase, score.currentPhase);
        Assert.Equal(wallSpeed, Var(Preset.spawns[0].vars, "moveSpeed"));
    }

    [Fact]
    public void TheBestScoreOnlyRises()
    {
        Play();
        Run("wait 60");
        // A run lost after 60 frames sets the first best; a quicker loss after a restart adds a
        // run but keeps that best.
        Lose();
        float first = Save().levelProgress[0].personalBest;
        Run("click PlayGame", "wait 90");
        Lose();
        Assert.Equal((2, first), (Save().levelProgress[0].numRuns, Save().levelProgress[0].personalBest));
        // A 200-frame run beats it and becomes the new best, with three runs.
        Run("click PlayGame", "wait 200");
        Lose();
        Assert.True((float)SettingsScript.Instance.Vars["finalScore"] > first);
        Assert.Equal((3, (float)SettingsScript.Instance.Vars["finalScore"]), (Save().levelProgress[0].numRuns, Save().levelProgress[0].personalBest));
    }

    [Theory]
    [InlineData("1", 0)]
    [InlineData("0", 20)]
    public void AllTilesTouchedScoresAndReArmsTilesByRespawnProbability(string probability, int shut)
    {
        // groundRespawnProb goes from 0.5 to the tested value; at the Crush point the score starts
        // at 1 with one tile touched.
        Presets("\"groundRespawnProb\", \"value\": 0.5", "\"groundRespawnProb\", \"value\": " + probability);
        Play("DDS");
        GroundController ground = Find<GroundController>();
        ScoreController score = Find<ScoreController>();
        Assert.Equal((1f, 1), (score.rawScore, ground.touchCount));
        // Adds one point and clears every playerTouched flag; probability 1 leaves no tile shut, 0
        // shuts 20, and touchCount equals the number shut.
        ground.allTilesTouched();
        Assert.Equal((2f, shut), (score.rawScore, ground.touchCount));
        Assert.Equal(shut, All<tileGroundScript>().Count(t => !t.transform.parent.GetComponent<BoxCollider>().enabled));
        Assert.DoesNotContain(All<tileGroundScript>(), t => t.playerTouched);
    }

    [Fact]
    public void MapKeysWithoutAPathDoNothingAndMirrorWhenTheCameraFacesBack()
    {
        // D, W, W, A, D must end at (30, 0, 30), as after D and W alone.
        Map("DWWAD");
        Near(new Vector3(30, 0, 30), Player);
        // A mouse turn of 36 faces the camera backwards, which mirrors the marker to x scale -1,
        // and S then finds no path.
        Run("mouse 36 0 0", "wait 1", "mouse 0 0 0", "wait 1", "press S", "wait 40");
        Near(new Vector3(30, 0, 30), Player);
        Assert.Equal(-1, GameObject.Find("Marker").transform.localScale.x);
        // With the view reversed, W moves -z to (30, 0, 0) and A moves +x to (60, 0, 0).
        Run("press W", "wait 40", "press A", "wait 40");
        Near(new Vector3(60, 0, 0), Player);
    }

    [Fact]
    public void WallSpawnerNeverFollowsAModeWithItsOpposite()
    {
        // A timer of 4 becomes 0.1, so many walls spawn within 180 frames.
        Presets("{\"label\": \"timer\", \"value\": 4}", "{\"label\": \"timer\", \"value\": 0.1}");
        Play();
        Run("wait 180");
        int[] modes = All<obsScriptBasicWalls>().Select(w => w.mode).ToArray();
        Assert.True(modes.Length > 15);
        Assert.Equal(4, modes.Distinct().Count());
        // All four modes appear, and no mode is ever followed by (mode + 2) mod 4; for example, 1
        // is never followed by 3.
        Assert.All(modes.Zip(modes.Skip(1)), pair => Assert.NotEqual((pair.First + 2) % 4, pair.Second));
    }

    [Fact]
    public void ASideWallRebuiltAtAPhaseChangeStillTrailsItsFront()
    {
        Presets("{\"label\": \"limitedMode\", \"value\": -1}", "{\"label\": \"limitedMode\", \"value\": 1}");
        Play();
        ScoreController score = Find<ScoreController>();
        Until(() => score.currentPhase == 1);
        Run("wait 2");
        obsScriptBasicWalls wall = All<obsScriptBasicWalls>().First();
        // Two frames after phase 1 begins, the rebuilt side part still sits 1 unit behind the wall
        // along -x.
        Near(wall.transform.position - new Vector3(1, 0, 0), wall.obstacle.transform.position, 0.01f);
    }

    [Fact]
    public void AGrowBombKillsAPlayerAlreadyInsideWhenItExplodes()
    {
        Play("DW");
        obsScriptGrowBomb bomb = null;
        // Waits for a grow bomb with a mesh collider, still in mode 0, then puts the player on it;
        // time keeps running a frame later, so entering alone does not kill.
        Until(() => (bomb = All<obsScriptGrowBomb>().FirstOrDefault(b => b.meshCol != null)) != null);
        Assert.Equal(0, bomb.mode);
        GameObject.Find("/Player").transform.position = new Vector3(bomb.transform.position.x, Player.y, bomb.transform.position.z);
        Run("wait 1");
        Assert.Equal(1, Time.timeScale);
        // When the bomb reaches mode 1, the player inside is killed and time stops within two
        // frames.
        Until(() => bomb.mode == 1);
        Run("wait 2");
        Assert.Equal(0, Time.timeScale);
    }
}
