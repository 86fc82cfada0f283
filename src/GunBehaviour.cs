/*
 * A StateMachineBehaviourEx that declares no state hooks of its own.
 */
using UnityEngine;

public class GunBehaviour : StateMachineBehaviourEx
{

}
