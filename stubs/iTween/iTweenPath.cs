// Stand-in for iTweenPath (iTween's path editor component, not available here): a named list of nodes
// that registers itself while enabled, so iTweenPath.GetPath can find it by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly Dictionary<string, iTweenPath> _paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    private void OnEnable()
    {
        _paths[pathName] = this;
    }

    private void OnDestroy()
    {
        iTweenPath path;
        if (_paths.TryGetValue(pathName, out path) && ReferenceEquals(path, this))
        {
            _paths.Remove(pathName);
        }
    }

    // A copy of the nodes (callers change it), or null for a name no live path has.
    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path;
        return _paths.TryGetValue(requestedName, out path) && path != null ? path.nodes.ToArray() : null;
    }
}
