/*
 * Serializable save record holding a run count, the current point and level indices, a version, a
 * status and each level's best and run count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SaveDataClass
{
    public int runCount;

    public int indexPointCurrent;
    public int indexLevelCurrent;

    public int versionNumber;

    public string status;
    public List<SaveDataLevelElement> levelProgress;
}

[Serializable]
public class SaveDataLevelElement
{
    public int levelid;
    public float personalBest;
    public int numRuns;
}
