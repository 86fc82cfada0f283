/*
 * Achievement asset data: its type, a completion flag, and name and goal texts. The getters return
 * copies of the texts, and GetGoalText can be overridden.
 */
using UnityEngine;

public class Achievement : ScriptableObject
{
    public AchievementType type;
    public bool isComplete = false;
    public string nameText = "Name";
    public string goalText = "Goal";

    public string GetNameText()
    {
        return (string.Copy(nameText));
    }

    public virtual string GetGoalText()
    {
        return (string.Copy(goalText));
    }
}
