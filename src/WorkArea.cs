/*
 * The spot in a room where one worker works. A worker counts as arrived when its collider meets
 * this box collider; it then plays workAnimationName (with "_Sat" appended when sitting), and the
 * static picture of the work, if any, is hidden while someone works there.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class WorkArea : MonoBehaviour
{
	public string workAnimationName = "Work";
	public GameObject staticAnimation;
	public WorkPositionType workPositionType;
}
