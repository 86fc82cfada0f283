/*
 * Holds resource settings for each pile; OnEnable resets its hide flags to None.
 */
using UnityEngine;

public class ResourcePileData : ScriptableObject
{

    public ResourceType resourceType;
    public int resourceIncrements;
    public int maxResources;
    public bool unlimitedResources;

    public void OnEnable(){
        this.hideFlags = HideFlags.None;
    }
	
}
