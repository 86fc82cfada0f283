/*
 * Parent of every actor. Keeps the list of all actors under it, hired or not, active or not, and
 * the list of labourers now in play (active in the scene), which the character page steps
 * through. The lists are rebuilt on Awake, on RefreshActorList, and every two seconds, so
 * labourers that leave or join play drop out of or into the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Actors : MonoBehaviour
{
	[HideInInspector] public ActorBehaviour[] actorArray;
	[HideInInspector] public ActorBehaviour[] activeLabourerArray;

	float _updateTimer = 2f;
	float _updateTime = 2f;

	void Awake()
	{
		RefreshActorList();
	}

	void Update()
	{
		_updateTimer -= Time.deltaTime;
		if (_updateTimer <= 0)
		{
			RefreshActorList();
			_updateTimer = _updateTime;
		}
	}

	public void RefreshActorList()
	{
		actorArray = gameObject.GetComponentsInChildren<ActorBehaviour>(true);

		// ActorBehaviour sets its actorData in Start, so the type is read from the component.
		List<ActorBehaviour> labourers = new List<ActorBehaviour>();
		for (int i = 0; i < actorArray.Length; i++)
		{
			ActorBehaviour actor = actorArray[i];
			ActorData data = actor.GetComponent<ActorData>();

			if (data != null && data.actorType == ActorType.Labourer && actor.gameObject.activeInHierarchy)
			{
				labourers.Add(actor);
			}
		}
		activeLabourerArray = labourers.ToArray();
	}
}
