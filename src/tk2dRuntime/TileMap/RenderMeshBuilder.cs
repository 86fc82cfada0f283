/*
 * Generates the drawable mesh for each tile-map chunk. Build clears and rebuilds every chunk whose
 * sprite or colour chunk is dirty, or every chunk when forced, through BuildForChunk.
 * BuildForChunk writes each tile's positions, UVs and colours into shared vertex lists and files
 * its triangle indices into one list per material. Materials left without triangles are dropped,
 * and the remaining lists become consecutive submeshes in the same order as the renderer's
 * material array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace tk2dRuntime.TileMap
{
    public static class RenderMeshBuilder
    {
        public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, ColorChunk colorChunk, bool useColor, bool skipPrefabs, int baseX, int baseY)
        {
            var tmpVertices = new List<Vector3>();
            var tmpColors = new List<Color>();
            var tmpUv = new List<Vector2>();

            int[] spriteIds = chunk.spriteIds;
            Vector3 tileSize = tileMap.data.tileSize;

            int spriteCollectionInstSpriteDefsLen = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
            UnityEngine.Object[] dataTilePrefabs = tileMap.data.tilePrefabs;

            // chunkColor is used for every vertex when per-vertex colours are off. It is the
            // colour channel's clearColor if colour was requested and a channel exists, otherwise
            // white. useColor is then forced off when the colour chunk is missing or empty.
            Color32 chunkColor = (Color32)((useColor && tileMap.ColorChannel != null) ? tileMap.ColorChannel.clearColor : Color.white);
            if (colorChunk == null || colorChunk.colors.Length == 0)
            {
                useColor = false;
            }

            int xStep, xStart, xEnd;
            int yStep, yStart, yEnd;
            // The visiting order comes from the sort method and may run backwards. The end values
            // are exclusive and compared with !=, so each step must land on them exactly. This
            // order sets the triangle order inside each material's list.
            BuilderUtil.GetLoopOrder(tileMap.data.sortMethod, tileMap.partitionSizeX, tileMap.partitionSizeY,
                out xStart, out xEnd, out xStep, out yStart, out yEnd, out yStep);

            // Slight cheat here, this value is correct as is for all straight orthogonal, and the top & bottom layers of hexes
            // For the middle layers, this shifts to the other side
            float halfCheatOffsetFactor = 0, fullOffsetFactor = 0;
            tileMap.data.GetTileOffset(out halfCheatOffsetFactor, out fullOffsetFactor);

            List<int>[] subMeshIndices = new List<int>[tileMap.SpriteCollectionInst.materials.Length];
            for (int i = 0; i < subMeshIndices.Length; ++i)
            {
                subMeshIndices[i] = new List<int>();
            }

            // Colours are stored per tile corner, so each colour row holds one more entry than the
            // partition width.
            int colorDimensions = tileMap.partitionSizeX + 1;

            for (int y = yStart; y != yEnd; y += yStep)
            {
                float cheatOffset = ((baseY + y) & 1) * halfCheatOffsetFactor;
                for (int x = xStart; x != xEnd; x += xStep)
                {
                    int tile = spriteIds[y * tileMap.partitionSizeX + x];
                    Vector3 tilePos = new Vector3(tileSize.x * (x + cheatOffset), tileSize.y * y, 0);
                    if (tile < 0 || tile >= spriteCollectionInstSpriteDefsLen)
                        continue;

                    if (skipPrefabs && dataTilePrefabs[tile])
                        continue;

                    tk2dSpriteDefinition def = tileMap.SpriteCollectionInst.spriteDefinitions[tile];

                    int baseIndex = tmpVertices.Count;

                    for (int i = 0; i < def.positions.Length; ++i)
                    {
                        if (useColor)
                        {
                            // With partitionSizeX 32, giving a row width of 33, tile x=2, y=1
                            // reads its four corner colours from entries 35, 36, 68 and 69 and
                            // blends them bilinearly.
                            Color c0 = (Color)colorChunk.colors[y * colorDimensions + x];
                            Color c1 = (Color)colorChunk.colors[y * colorDimensions + x + 1];
                            Color c2 = (Color)colorChunk.colors[(y + 1) * colorDimensions + x];
                            Color c3 = (Color)colorChunk.colors[(y + 1) * colorDimensions + (x + 1)];

                            // The vertex is offset by untrimmedBoundsData[0] and half a tile,
                            // divided by the tile size and clamped to 0..1. A point half a tile
                            // across and a quarter up gets xLoc 0.5 and yLoc 0.25.
                            Vector3 scaledPosition = def.positions[i] - def.untrimmedBoundsData[0] + tileMap.data.tileSize * 0.5f;
                            float xLoc = Mathf.Clamp01(scaledPosition.x / tileMap.data.tileSize.x);
                            float yLoc = Mathf.Clamp01(scaledPosition.y / tileMap.data.tileSize.y);
                            Color c = Color.Lerp(Color.Lerp(c0, c1, xLoc), Color.Lerp(c2, c3, xLoc), yLoc);

                            tmpColors.Add(c);
                        }
                        else
                        {
                            tmpColors.Add(chunkColor);
                        }

                        tmpVertices.Add(tilePos + def.positions[i]);
                        tmpUv.Add(def.uvs[i]);
                    }

                    // The tile's indices are filed under its sprite's material, so each material
                    // later becomes at most one submesh.
                    List<int> tmpIndices = subMeshIndices[def.materialId];
                    {
                        for (int i = 0; i < def.indices.Length; ++i)
                        {
                            tmpIndices.Add(baseIndex + def.indices[i]);
                        }
                    }
                }
            }

            if (chunk.mesh == null)
                chunk.mesh = tileMap.GetOrCreateMesh();

            chunk.mesh.vertices = tmpVertices.ToArray();
            chunk.mesh.uv = tmpUv.ToArray();
            chunk.mesh.colors = tmpColors.ToArray();

            List<Material> usedMaterials = new List<Material>();
            // With three materials where only lists 0 and 2 have triangles, subMeshCount becomes
            // 2, the renderer gets materials 0 and 2, and list 2 is written to submesh 1. If no
            // list has triangles, the submesh count and materials are left as they were.
            int currMat = 0, subMeshIndex = 0;
            foreach (List<int> l in subMeshIndices)
            {
                if (l.Count > 0)
                {
                    usedMaterials.Add(tileMap.SpriteCollectionInst.materials[currMat]);
                    subMeshIndex++;
                }
                currMat++;
            }
            if (subMeshIndex > 0)
            {
                chunk.mesh.subMeshCount = subMeshIndex;
                chunk.gameObject.renderer.materials = usedMaterials.ToArray();
                subMeshIndex = 0;

                foreach (List<int> l in subMeshIndices)
                {
                    if (l.Count > 0)
                    {
                        chunk.mesh.SetTriangles(l.ToArray(), subMeshIndex);
                        subMeshIndex++;
                    }
                }
            }

            chunk.mesh.RecalculateBounds();

            if (tileMap.serializeRenderData)
                chunk.mesh.RecalculateNormals();

            MeshFilter meshFilter = chunk.gameObject.GetComponent<MeshFilter>();
            meshFilter.sharedMesh = chunk.mesh;
        }

        /// <summary>
        /// editMode keeps prefab tiles in the mesh and ignores skipMeshGeneration. Outside edit
        /// mode, prefab tiles and layers marked skipMeshGeneration are left out.
        /// </summary>
        public static void Build(tk2dTileMap tileMap, bool editMode, bool forceBuild)
        {
            bool skipPrefabs = !editMode;
            bool checkIfDirty = !forceBuild;

            int numLayers = tileMap.data.NumLayers;
            for (int layer = 0; layer < numLayers; ++layer)
            {
                Layer layerView = tileMap.Layers[layer];
                if (layerView.IsEmpty)
                    continue;

                LayerInfo layerInfo = tileMap.data.Layers[layer];
                bool useColor = !tileMap.ColorChannel.IsEmpty && tileMap.data.Layers[layer].useColor;

                for (int y = 0; y < layerView.numRows; ++y)
                {
                    int offY = y * layerView.divY;
                    for (int x = 0; x < layerView.numColumns; ++x)
                    {
                        int offX = x * layerView.divX;

                        var chunk = layerView.GetChunk(x, y);
                        var colorChunk = tileMap.ColorChannel.GetChunk(x, y);
                        bool isColorChunkDirty = (colorChunk != null) && colorChunk.Dirty;

                        if (checkIfDirty && !isColorChunkDirty && !chunk.Dirty)
                            continue;

                        // Clearing before the empty check means a chunk whose tiles were all
                        // removed keeps an empty mesh rather than its old geometry, and a skipped
                        // layer also stays cleared.
                        if (chunk.mesh != null)
                            chunk.mesh.Clear();

                        if (chunk.IsEmpty)
                            continue;

                        if (editMode || (!editMode && !layerInfo.skipMeshGeneration))
                            BuildForChunk(tileMap, chunk, colorChunk, useColor, skipPrefabs, offX, offY);

                        if (chunk.mesh != null)
                            tileMap.TouchMesh(chunk.mesh);
                    }
                }
            }
        }
    }
}
