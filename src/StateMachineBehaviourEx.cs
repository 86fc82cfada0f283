/*
 * Runs per-state behaviour by name: a state value's ToString plus a suffix such as _EnterState,
 * _Update or _LateUpdate names a parameterless instance method found by reflection. Assigning
 * currentState runs the old exit hook, swaps state, caches the new Update and LateUpdate hooks,
 * then runs the enter hook, as a coroutine when it returns an IEnumerator. The generic subclass
 * gives a typed view of the same state.
 */
using UnityEngine;

public abstract class StateMachineBehaviourEx<T> : StateMachineBehaviourEx
{
	public T activeState
	{
		get { return (T)currentState; }
		set { currentState = value; }
	}
}

public class StateMachineBehaviourEx : MonoBehaviour
{
	public bool useGUI;

	object _state;
	/// <summary>
	/// Incremented on every assignment, so a nested assignment made while the enter hook runs can
	/// be detected.
	/// </summary>
	int _entered;
	Coroutine _enterRoutine;
	System.Reflection.MethodInfo _update;
	System.Reflection.MethodInfo _lateUpdate;

	// Setting the state runs <Old>_ExitState, stops the old <Old>_EnterState coroutine, then calls or starts <New>_EnterState
	public dynamic currentState
	{
		get { return _state; }
		set
		{
			Call(Hook("_ExitState"));
			if (_enterRoutine != null)
			{
				StopCoroutine(_enterRoutine);
				_enterRoutine = null;
			}
			_state = value;
			int entered = ++_entered;
			_update = Hook("_Update");
			_lateUpdate = Hook("_LateUpdate");
			System.Collections.IEnumerator routine = Call(Hook("_EnterState")) as System.Collections.IEnumerator;
			if (routine != null)
			{
				Coroutine started = StartCoroutine(routine);
				if (entered == _entered)
				{
					_enterRoutine = started;
				}
				else
				{
					StopCoroutine(started); // the state changed again before its first yield
				}
			}
		}
	}

	public virtual void Update()
	{
		Call(_update);
	}

	public virtual void LateUpdate()
	{
		Call(_lateUpdate);
	}

	System.Reflection.MethodInfo Hook(string hook)
	{
		if (_state == null)
		{
			return null;
		}
		return GetType().GetMethod(_state.ToString() + hook, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
	}

	object Call(System.Reflection.MethodInfo method)
	{
		return method == null ? null : method.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}
