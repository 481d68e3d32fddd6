// The start: a console program that does the host's part. It registers the scenes and prefabs,
// loads the first scene, and runs frames and input from commands typed one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;

public static class Game
{
    /// <summary>A fresh engine with the scenes and prefabs registered and the intro loaded.</summary>
    public static void Start(string saveFolder, int seed = 1)
    {
        Host.Reset(Path.GetFullPath(saveFolder), seed);
        Scenes.Register();
        Host.LoadScene(0);
    }

    /// <summary>Runs one command: wait N, down KEY, up KEY, press KEY, mouse DX DY SCROLL, type TEXT, click NAME, show.</summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                Host.Frames(int.Parse(arg));
                return "";
            case "down":
            case "up":
                Host.SetKey(Host.ParseKey(arg), words[0] == "down");
                return "";
            case "press":
                Host.SetKey(Host.ParseKey(arg), true);
                Host.Frames(1);
                Host.SetKey(Host.ParseKey(arg), false);
                return "";
            case "mouse":
                float[] axes = arg.Split(' ').Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                Host.SetAxis("Mouse X", axes[0]);
                Host.SetAxis("Mouse Y", axes[1]);
                Host.SetAxis("Mouse ScrollWheel", axes[2]);
                return "";
            case "type":
                if (Scenes.InputField == null) return "no input field in this scene";
                Scenes.InputField.text = arg;
                Safely(Scenes.Submit);
                return "";
            case "click":
                if (!Scenes.Buttons.TryGetValue(arg, out Action click)) return "no button " + arg + " in this scene";
                Safely(click);
                return "";
            case "show":
                return Show();
            case "":
                return "";
        }
        return "unknown command: " + words[0];
    }

    static void Safely(Action action)
    {
        try { action(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    public static string Show()
    {
        StringBuilder s = new StringBuilder("scene: " + Host.SceneName + "\n");
        foreach (GameObject go in Host.Objects)
        {
            TMP_Text text = go.GetComponent<TMP_Text>();
            if (text != null && text.enabled && go.activeInHierarchy)
                s.Append(go.name + ": " + text.text.Replace("\u200B", "").TrimEnd('\n').Replace("\n", "\n    ") + "\n");
        }
        GameObject player = GameObject.Find("/Player");
        if (player != null) s.Append("Player at " + player.transform.position + "\n");
        return s.Append("errors: " + Host.Errors).ToString();
    }

    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        Start(data >= 0 && data + 1 < args.Length ? args[data + 1] : "playerdata");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
