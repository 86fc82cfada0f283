using UnityEngine;

public abstract class StateMachineBehaviourEx<T> : StateMachineBehaviourEx
{
	public T activeState
	{
		get { return (T)currentState; }
		set { currentState = value; }
	}
}
