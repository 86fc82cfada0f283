/*
 * Holds a camera offset for actors that carry a box collider and an ActorBehaviour.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(ActorBehaviour))]
public class SelectableActor : MonoBehaviour
{
	public Vector3 cameraOffset = new Vector3(0, 0, 175);
	
	void Start()
	{
		
	}

	void Update()
	{
	
	}
}
