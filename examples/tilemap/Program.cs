// The tile-map builders of src/tk2dRuntime/TileMap on a small map: a 20 x 8 map in chunks of 8 x 4 tiles,
// a ground layer with colliders and per-corner colours, and a decoration layer without either.
using System;
using tk2dRuntime.TileMap;
using UnityEngine;

/// <summary>
/// Builds a three-tile sprite collection, a tile-map data asset with two layers, and a 20 x 8 map
/// whose layers and colour channel share the 8 x 4 chunk size. It then sets tiles and corner
/// colours and runs the render-data, mesh and collider builders on the finished map. Last, it
/// prints for every chunk of every layer either that it is empty or its mesh and collider counts.
/// </summary>
static class Program
{
    const int Width = 20, Height = 8, ChunkX = 8, ChunkY = 4;
    /// <summary>
    /// Tile ids are indices into spriteDefinitions below: 0 is the box-collider quad, 1 the quad
    /// with no collider and 2 the triangle with a mesh collider.
    /// </summary>
    const int Stone = 0, Grass = 1, Ramp = 2;

    static void Main()
    {
        var collection = new GameObject("Tiles").AddComponent<tk2dSpriteCollectionData>();
        // There is one material for each materialId the definitions use: stone takes 0, and grass
        // and the ramp take 1.
        collection.materials = new Material[] { new Material(), new Material() };
        collection.spriteDefinitions = new tk2dSpriteDefinition[]
        {
            Tile(0, tk2dSpriteDefinition.ColliderType.Box, Quad()),
            Tile(1, tk2dSpriteDefinition.ColliderType.None, Quad()),
            Tile(1, tk2dSpriteDefinition.ColliderType.Mesh, new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) }),
        };

        var data = ScriptableObject.CreateInstance<tk2dTileMapData>();
        data.tileSize = new Vector3(1f, 1f, 0f);
        data.tilePrefabs = new UnityEngine.Object[collection.spriteDefinitions.Length];
        data.sortMethod = tk2dTileMapData.SortMethod.BottomLeft;
        // Ground sets neither flag and keeps LayerInfo's defaults, while Decor turns off both
        // colliders and colour.
        data.Layers = new LayerInfo[]
        {
            new LayerInfo { name = "Ground" },
            new LayerInfo { name = "Decor", generateCollider = false, useColor = false },
        };

        var map = new GameObject("TileMap").AddComponent<tk2dTileMap>();
        map.data = data;
        map.spriteCollection = collection;
        map.partitionSizeX = ChunkX;
        map.partitionSizeY = ChunkY;
        // Each layer is sized like the map and chunked with the same 8 x 4 partition set just
        // above; 20 columns is not a multiple of 8.
        map.Layers = new Layer[] { new Layer(Width, Height, ChunkX, ChunkY), new Layer(Width, Height, ChunkX, ChunkY) };
        map.ColorChannel = new ColorChannel(Width, Height, ChunkX, ChunkY);

        Layer ground = map.Layers[0], decor = map.Layers[1];
        for (int x = 0; x < Width; ++x)
        {
            ground.SetTile(x, 0, Stone);
            ground.SetTile(x, 1, Stone);
        }
        for (int x = 0; x < 6; ++x)
            ground.SetTile(x, 2, Stone);
        ground.SetTile(6, 2, Ramp);
        // This makes a stone ledge on row 5 at x 12 to 15, with grass on the decor layer one row
        // above it.
        for (int x = 12; x < 16; ++x)
        {
            ground.SetTile(x, 5, Stone);
            decor.SetTile(x, 6, Grass);
        }
        // Grass goes on decor row 2 at x 8 to 11, a row where the ground layer has no tile at
        // those columns.
        for (int x = 8; x < 12; ++x)
            decor.SetTile(x, 2, Grass);

        // Light from the left fading to dusk on the right, along the corners of the bottom three rows.
        for (int y = 0; y <= 3; ++y)
            for (int x = 0; x <= Width; ++x)
                map.ColorChannel.SetColor(x, y, Color.Lerp(new Color(1f, 0.9f, 0.6f), new Color(0.3f, 0.3f, 0.6f), x / (float)Width));

        // The builders run only after every SetTile and SetColor above, and the chunk meshes are
        // read only after all three have run.
        BuilderUtil.CreateRenderData(map);
        RenderMeshBuilder.Build(map, false, true);
        ColliderBuilder.Build(map, true);

        // map.Layers[i] is paired with data.Layers[i] by index for its name, so both arrays must
        // keep the same length and order.
        for (int i = 0; i < map.Layers.Length; ++i)
        {
            Layer layer = map.Layers[i];
            for (int y = 0; y < layer.numRows; ++y)
            {
                for (int x = 0; x < layer.numColumns; ++x)
                {
                    // Here x and y are chunk coordinates, bounded by the layer's numColumns and
                    // numRows, not tile coordinates.
                    SpriteChunk chunk = layer.GetChunk(x, y);
                    string line = data.Layers[i].name + " chunk (" + x + "," + y + "): ";
                    if (chunk.IsEmpty)
                    {
                        Console.WriteLine(line + "empty");
                        continue;
                    }
                    Mesh mesh = chunk.mesh;
                    // Each triangle takes three entries in triangles, so a quad's 6 indices count
                    // as 2 triangles.
                    line += mesh.vertices.Length + " vertices, " + mesh.triangles.Length / 3 + " triangles in " + mesh.subMeshCount + " submesh(es)";
                    if (chunk.colliderMesh != null)
                        line += "; collider " + chunk.colliderMesh.vertices.Length + " vertices, " + chunk.colliderMesh.triangles.Length / 3 + " triangles";
                    else
                        line += "; no collider";
                    Console.WriteLine(line);
                }
            }
        }
    }

    // A unit quad centred on its tile.
    static Vector3[] Quad()
    {
        // Corners go bottom-left, bottom-right, top-left, top-right, and Tile's quad indices
        // depend on this order.
        return new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
    }

    // A sprite over the given corners (a quad, or a right triangle rising to the right), with UVs from the
    // corners and, for a mesh collider, a wedge of the triangle's sloped and bottom sides.
    static tk2dSpriteDefinition Tile(int materialId, tk2dSpriteDefinition.ColliderType colliderType, Vector3[] positions)
    {
        var def = new tk2dSpriteDefinition();
        def.positions = positions;
        def.uvs = new Vector2[positions.Length];
        // Shifting by 0.5 maps the -0.5..0.5 corner range onto 0..1 UVs; for example, (-0.5, 0.5)
        // becomes (0, 1).
        for (int i = 0; i < positions.Length; ++i)
            def.uvs[i] = new Vector2(positions[i].x + 0.5f, positions[i].y + 0.5f);
        // Four corners make two triangles, (0,2,1) and (2,3,1). Any other count is drawn as one
        // triangle of the first three corners, which for the ramp is bottom-left, top-right,
        // bottom-right.
        def.indices = positions.Length == 4 ? new[] { 0, 2, 1, 2, 3, 1 } : new[] { 0, 2, 1 };
        def.materialId = materialId;
        def.untrimmedBoundsData = new[] { Vector3.zero, new Vector3(1f, 1f, 0f) };
        def.colliderType = colliderType;
        if (colliderType == tk2dSpriteDefinition.ColliderType.Box)
        {
            def.colliderVertices = new[] { Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f) };
        }
        else if (colliderType == tk2dSpriteDefinition.ColliderType.Mesh)
        {
            // Slots 0 to 2 hold the triangle's corners at z -0.5 and slots 3 to 5 hold them at z
            // +0.5. Slot i+3 is the far copy of slot i, so the wedge is one unit deep.
            def.colliderVertices = new Vector3[6];
            for (int i = 0; i < 3; ++i)
            {
                def.colliderVertices[i] = positions[i] + new Vector3(0f, 0f, -0.5f);
                def.colliderVertices[i + 3] = positions[i] + new Vector3(0f, 0f, 0.5f);
            }
            // bottom side (0-1) and sloped side (0-2), two triangles each
            def.colliderIndicesFwd = new[] { 0, 1, 4, 0, 4, 3, 2, 0, 3, 2, 3, 5 };
        }
        return def;
    }
}
