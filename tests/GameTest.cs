// Shared start for the tests: a fresh save folder in the temp directory and the example's game
// started on the intro with seed 1; the game is driven by the example's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Dir = Directory.CreateTempSubdirectory("arena-").FullName;

    protected GameTest() => Game.Start(Dir);

    public void Dispose() => Directory.Delete(Dir, true);

    /// <summary>Runs commands the loaded scene must understand.</summary>
    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", Game.Run(command));
    }

    /// <summary>Runs frames until done holds; returns the frames it took.</summary>
    protected static int Until(Func<bool> done, int most = 600)
    {
        int frames = 0;
        for (; !done(); frames++)
        {
            Assert.True(frames < most, "timed out");
            Run("wait 1");
        }
        return frames;
    }

    /// <summary>From the intro to the map, then one step for each key letter.</summary>
    protected static void Map(string steps = "")
    {
        Run("wait 1", "click StartGame", "wait 100");
        Assert.Equal("levelSelect", Host.SceneName);
        foreach (char key in steps) Run("press " + key, "wait 40");
    }

    /// <summary>Walks the map, starts the level there and waits until the player stands on the arena.</summary>
    protected static void Play(string steps = "")
    {
        Map(steps);
        Run("press Space", "wait 100");
        Assert.Equal("sss", Host.SceneName);
    }

    protected static void Lose()
    {
        Run("press R");
        Until(() => Host.SceneName == "loseScreen");
        Run("wait 1");
    }

    protected static IEnumerable<T> All<T>() => Host.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null);
    protected static T Find<T>() => All<T>().First();
    protected static string Text(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text.Replace("\u200B", "");
    protected static Vector3 Player => GameObject.Find("/Player").transform.position;
    protected static void Near(Vector3 expected, Vector3 actual, float within = 1) =>
        Assert.True((expected - actual).magnitude < within, $"expected {expected}, got {actual}");
    protected static PresetClass Preset => SettingsScript.Instance.currPreset;
    protected static float Var(VarsClass vars, string label) => vars.f.Find(x => x.label == label).value;
    protected static bool Flag(VarsClass vars, string label) => vars.b.Find(x => x.label == label).value;

    protected SaveDataClass Save()
    {
        using FileStream file = File.OpenRead(Path.Combine(Dir, "1.save"));
        return (SaveDataClass)new XmlSerializer(typeof(SaveDataClass)).Deserialize(file);
    }

    protected static string Bundled(string name) =>
        new StreamReader(typeof(dataManager).Assembly.GetManifestResourceStream(name)).ReadToEnd();

    /// <summary>Writes the bundled file with each (old, new) pair replaced into the save folder.</summary>
    protected void Write(string file, string bundled, params string[] pairs)
    {
        string text = Bundled(bundled);
        for (int i = 0; i < pairs.Length; i += 2)
        {
            Assert.Contains(pairs[i], text);
            text = text.Replace(pairs[i], pairs[i + 1]);
        }
        File.WriteAllText(Path.Combine(Dir, file), text);
    }

    /// <summary>Loads the bundled presets, changed by the pairs, through the intro's command line.</summary>
    protected void Presets(params string[] pairs)
    {
        Write("changed.json", "presets.json", pairs);
        Run("wait 1", "type preset changed");
        Assert.Equal("PRESET DATA: changed.json", Text("PresetStatus"));
    }
}
