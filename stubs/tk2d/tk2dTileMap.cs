// Stand-in for 2D Toolkit's tk2dTileMap and tk2dTileMapData (2D Toolkit, not available here).
// The map component holds the layers of tiles, the colour channel and the sprite collection the tiles come from;
// the data asset holds the tile size, the per-layer settings and the build order.
using tk2dRuntime.TileMap;
using UnityEngine;

public class tk2dTileMap : MonoBehaviour
{
    public tk2dTileMapData data;
    public tk2dSpriteCollectionData spriteCollection;
    public Layer[] Layers;
    public ColorChannel ColorChannel;
    public int partitionSizeX = 32;
    public int partitionSizeY = 32;
    public bool serializeRenderData;

    public tk2dSpriteCollectionData SpriteCollectionInst
    {
        get { return spriteCollection; }
    }

    public Mesh GetOrCreateMesh()
    {
        return new Mesh();
    }

    // Marks a rebuilt mesh as changed for the editor: there is no editor here.
    public void TouchMesh(Mesh mesh)
    {
    }
}

public class tk2dTileMapData : ScriptableObject
{
    public enum SortMethod
    {
        BottomLeft,
        TopLeft,
        BottomRight,
        TopRight
    }

    public Vector3 tileSize;
    public Object[] tilePrefabs;
    // The elements are tk2dRuntime.TileMap.LayerInfo, which the game's assembly declares on top of this one.
    public dynamic[] Layers;
    public SortMethod sortMethod;

    public int NumLayers
    {
        get { return Layers.Length; }
    }

    // The shift of odd rows and of whole rows in tiles: none for the rectangular tiles made here.
    public void GetTileOffset(out float x, out float y)
    {
        x = 0f;
        y = 0f;
    }
}
