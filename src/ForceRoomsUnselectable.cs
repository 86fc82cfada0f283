/*
 * Every frame, marks each room in this building's slots as unselectable, so rooms placed later are
 * covered too.
 */
using UnityEngine;

[RequireComponent(typeof(Building))]
public class ForceRoomsUnselectable : MonoBehaviour 
{
	Building building;
	
	void Start()
	{
		building = GetComponent<Building>();
	}

	void Update()
	{
		for (int i = 0; i < building.slots.Length; i++)
		{
			if(building.slots[i].occupyingRoom != null)
			{
				building.slots[i].occupyingRoom.SetSelectable(false);
			}
		}
	}
}
