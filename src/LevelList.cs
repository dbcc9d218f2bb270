/*
 * Holds level data set in the Inspector. LevelButtonScript finds this component by the "levellist"
 * tag and indexes levelListArray. Each LevelData pairs two goal keywords with their target values.
 */
using System;
using UnityEngine;

public class LevelList : MonoBehaviour
{
    [TextArea]
    public string notes;
    public LevelData[] levelListArray;
    public string[] chapterNames;

}
[Serializable]
public class LevelData
{
    public int value1;
    public string goal1;
    public int value2;
    public string goal2;
    [TextArea]
    public string notes;
}
