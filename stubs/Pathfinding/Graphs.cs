// Stand-in for Pathfinding.Node and Pathfinding.NavGraph (A* Pathfinding Project, not available here):
// only named by src/Enums.cs's delegate and interface signatures.
namespace Pathfinding
{
    public class Node
    {
    }

    public class NavGraph
    {
    }
}
