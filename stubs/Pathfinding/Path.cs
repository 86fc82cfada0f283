// Stand-in for Pathfinding.Path (A* Pathfinding Project, not available here): a found path's points.
using UnityEngine;

namespace Pathfinding
{
    public class Path
    {
        public Vector3[] vectorPath;
    }
}
