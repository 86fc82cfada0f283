/*
 * Gives subclasses a typed view of the base machine's state, casting currentState to T on read and
 * storing it as object on write.
 */
using UnityEngine;

public abstract class StateMachineEx<T> : StateMachineEx
{
	public new T activeState
	{				
		get
		{
			return (T) currentState;
		}
		
		set
		{
			currentState = value;
		}
	}
}

public class StateMachineEx
{
	public object currentState;

	public object activeState
	{
		get { return currentState; }
		set { currentState = value; }
	}
}
