// Stand-in for Seeker (A* Pathfinding Project, not available here): every path is the straight line from start to end.
using System;
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
    // The callback is Action<Path>, not src's OnPathDelegate, which this project cannot see; callers pass a method group.
    // It is called at once, before StartPath returns.
    public Path StartPath(Vector3 start, Vector3 end, Action<Path> callback)
    {
        Path path = new Path();
        path.vectorPath = new Vector3[] { start, end };
        if (callback != null)
        {
            callback(path);
        }
        return path;
    }
}
