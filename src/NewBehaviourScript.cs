/*
 * Achievement subclass whose empty Start and Update add no behaviour.
 */
using UnityEngine;

public class NewBehaviourScript : Achievement 
{

	void Start () {
	
	}
	
	void Update () {
	
	}
}
