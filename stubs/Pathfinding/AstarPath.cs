// Stand-in for AstarPath (A* Pathfinding Project, not available here): only named by src/Enums.cs.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
}
