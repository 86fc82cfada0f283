/*
 * Level asset holding its objectives. GetNameText joins the name and date with a space and turns
 * each "[n]" into a line break, so "A" and "[n]B" give "A ", then a new line, then "B".
 */
using UnityEngine;

public class Level : ScriptableObject
{
    public string levelID;
	public string levelName;
    public Objective[] objectiveCache;
    public string levelDate;
    public string levelDescription;

    public string GetNameText()
    {
        return (string.Copy(levelName + " " + levelDate).Replace("[n]", "\n"));
    }

    public virtual string GetDescriptionText()
    {
        return (string.Copy(levelDescription));
    }
}
