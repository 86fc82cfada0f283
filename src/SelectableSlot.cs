/*
 * Stands for one room position that Building disables while occupied; Start reads the owning
 * Building from the slot's grandparent transform.
 */
using UnityEngine;

public class SelectableSlot : MonoBehaviour 
{
	[HideInInspector] public Building targetBuilding;
	
	public GameObject anchorPoint;
	public Room occupyingRoom;
	
	public Vector3 cameraOffset = new Vector3(0, 0, 0);
	
	void Start()
	{
		Transform parentTransform = transform.parent.parent;
		
		if(parentTransform != null)
		{
			targetBuilding = parentTransform.gameObject.GetComponent<Building>();
		}
	}

	void Update()
	{
	
	}
}
