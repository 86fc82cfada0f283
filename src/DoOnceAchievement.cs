/*
 * Achievement that also names a mission, kept in MissionToComplete.
 */
using UnityEngine;

public class DoOnceAchievement : Achievement
{
    public string MissionToComplete;
}
