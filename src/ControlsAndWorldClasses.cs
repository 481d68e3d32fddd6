/*
 * Holds control bindings in two forms, plus a world record. ControlsClassRaw keeps each of the
 * eleven bindings as a key name string so it can be serialized, and ControlsClass carries the same
 * bindings as Unity KeyCode values for input checks. WorldClass pairs a world name with its lists
 * of levels and points.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class ControlsClassRaw
{
    public string keyUp;
    public string keyDown;
    public string keyLeft;
    public string keyRight;

    public string keyJump;
    public string keyOptionsMenu;
    public string keyEscapeButton;

    public string keyButton1;
    public string keyButton2;
    public string keyButton3;
    public string keyButton4;
}

public class ControlsClass
{
    public KeyCode keyUp;
    public KeyCode keyDown;
    public KeyCode keyLeft;
    public KeyCode keyRight;

    public KeyCode keyJump;
    public KeyCode keyOptionsMenu;
    public KeyCode keyEscapeButton;

    public KeyCode keyButton1;
    public KeyCode keyButton2;
    public KeyCode keyButton3;
    public KeyCode keyButton4;
}

[Serializable]
public class WorldClass
{
    public string worldName;
    public List<LevelClass> levels;
    public List<PointClass> points;
}
