using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class GUIAchievementEntry : MonoBehaviour {
	public Achievement										achievementObject;
	public tk2dSprite										achiCoin;
	public tk2dTextMesh										title;
	public tk2dTextMesh										goal;
	public tk2dTextMesh										description;
	
	private Color													completeAlpha = new Color(1.0f,1.0f,1.0f,1.0f);
	private Color													incompleteAlpha = new Color(1.0f,1.0f,1.0f,0.25f);
	
	private void Awake() {
		
	}
	
	public void CheckComplete()
	{
		bool isComplete = false;
		string inputValue = null;
		if(ProfileManager.Instance.ActiveProfile != null)
		{
			inputValue = ProfileManager.Instance.GetAchievementProgress(achievementObject.type.ToString());
			if(inputValue != null)
			{
	        	SplitAchievementData(inputValue, out isComplete);
			}
			else
			{
				isComplete = false;
			}
		}
		
		//Change the color of our achievement so the player know
		if (isComplete == false)
		{
			//Apply a transparent color
			achiCoin.color = incompleteAlpha;	
		}
		else
		{
			//Apply the normal color
			achiCoin.color = completeAlpha;	
		}
	}
	
	private void SplitAchievementData(string inputValue, out bool isComplete)
    {
        //Split Between the Name and Current Status:
    	string[] splitArray = Regex.Split(inputValue, @"_");
	    //Split again between the bool and int
	    int firstBracketIndex = splitArray[1].IndexOf('[') + 1;
	    int valueLength = splitArray[1].Length - (firstBracketIndex + 1);
	    isComplete = System.Convert.ToBoolean(splitArray[1].Substring(firstBracketIndex, valueLength));
    }
}
