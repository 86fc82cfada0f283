// Stand-in for 2D Toolkit's tk2dSpriteCollectionData and tk2dSpriteDefinition (2D Toolkit, not available here).
// A collection holds the geometry of its sprites, as the tile-map builders read it.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions;
    public Material[] materials;
}

public class tk2dSpriteDefinition
{
    public enum ColliderType
    {
        None,
        Box,
        Mesh
    }

    public Vector3[] positions;
    public Vector2[] uvs;
    public int[] indices;
    public int materialId;
    // [0] is the centre of the untrimmed sprite, [1] its size.
    public Vector3[] untrimmedBoundsData;
    public ColliderType colliderType;
    // Box: [0] the centre, [1] the half-extents. Mesh: the collider's vertices, indexed by colliderIndicesFwd.
    public Vector3[] colliderVertices;
    public int[] colliderIndicesFwd;
}
