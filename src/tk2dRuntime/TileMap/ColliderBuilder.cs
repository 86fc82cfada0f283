/*
 * Turns the tiles of each tile-map chunk into one collision mesh on that chunk's MeshCollider.
 * Build walks every layer with colliders enabled and every chunk in it, skipping clean chunks
 * unless forced, and hands each chunk to BuildForChunk. BuildForChunk gathers box or mesh collider
 * geometry for every tile through BuildLocalMeshForChunk, then welds coincident vertices and
 * removes face pairs that share the same three vertices. Welding has to come first, because
 * duplicate faces are found by comparing vertex indices, and those only match once neighbouring
 * tiles share vertices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace tk2dRuntime.TileMap
{
    public static class ColliderBuilder
    {
        /// <summary>
        /// With forceBuild every non-empty chunk is rebuilt; otherwise only chunks flagged Dirty
        /// are. Empty chunks are passed over in both cases, so this method never touches a collider
        /// they already carry.
        /// </summary>
        public static void Build(tk2dTileMap tileMap, bool forceBuild)
        {
            bool checkIfDirty = !forceBuild;
            int numLayers = tileMap.Layers.Length;
            for (int layer = 0; layer < numLayers; ++layer)
            {
                Layer layerView = tileMap.Layers[layer];
                if (layerView.IsEmpty || tileMap.data.Layers[layer].generateCollider == false)
                    continue;

                for (int y = 0; y < layerView.numRows; ++y)
                {
                    // offX and offY are the chunk's first tile column and row in map coordinates;
                    // only the row is read later, to get the row parity for the hex offset.
                    int offY = y * layerView.divY;
                    for (int x = 0; x < layerView.numColumns; ++x)
                    {
                        int offX = x * layerView.divX;
                        var chunk = layerView.GetChunk(x, y);
                        if (checkIfDirty && chunk.Dirty == false)
                            continue;

                        if (chunk.IsEmpty)
                            continue;

                        BuildForChunk(tileMap, chunk, offX, offY);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the chunk's collider mesh wholesale: the previous mesh is destroyed
        /// immediately, a fresh one from GetOrCreateMesh is filled, and only then is it assigned to
        /// the MeshCollider. When no tile contributes geometry, DestroyColliderData is called
        /// instead.
        /// </summary>
        public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, int baseX, int baseY)
        {
            Vector3[] vertices = new Vector3[0];
            int[] indices = new int[0];
            BuildLocalMeshForChunk(tileMap, chunk, baseX, baseY, ref vertices, ref indices);

            if (indices.Length > 6) // more than two faces
            {
                // WeldVertices rewrites indices in place and reads the first vertex, which always
                // exists once there are more than six indices. Duplicate removal follows welding
                // so that walls shared by adjacent tiles reference the same vertex numbers.
                vertices = WeldVertices( vertices, ref indices );
                indices = RemoveDuplicateFaces( indices );
            }

            if (vertices.Length > 0)
            {
                if (chunk.colliderMesh != null)
                {
                    GameObject.DestroyImmediate(chunk.colliderMesh);
                    chunk.colliderMesh = null;
                }

                if (chunk.meshCollider == null)
                {
                    chunk.meshCollider = chunk.gameObject.GetComponent<MeshCollider>();
                    if (chunk.meshCollider == null)
                    {
                        chunk.meshCollider = chunk.gameObject.AddComponent<MeshCollider>();
                    }
                }

                chunk.colliderMesh = tileMap.GetOrCreateMesh();
                chunk.colliderMesh.vertices = vertices;
                chunk.colliderMesh.triangles = indices;
                chunk.colliderMesh.RecalculateBounds();

                if (tileMap.serializeRenderData)
                    chunk.mesh.RecalculateNormals();

                chunk.meshCollider.sharedMesh = chunk.colliderMesh;
            }
            else
            {
                chunk.DestroyColliderData(tileMap);
            }
        }

        /// <summary>
        /// Appends collider geometry for every tile of the partition to one vertex list and one
        /// index list, offsetting each tile by its position inside the chunk. Tiles that are -1,
        /// outside the sprite definition range, or have a prefab contribute nothing. Each tile's
        /// indices are shifted by the vertex count before it.
        /// </summary>
        static void BuildLocalMeshForChunk(tk2dTileMap tileMap, SpriteChunk chunk, int baseX, int baseY, ref Vector3[] vertices, ref int[] indices)
        {
            var vin = new List<Vector3>();
            var iin = new List<int>();

            int spriteCollectionInstSpriteDefsLen = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
            Vector3 tileSize = tileMap.data.tileSize;

            UnityEngine.Object[] dataTilePrefabs = tileMap.data.tilePrefabs;

            // Slight cheat here, this value is correct as is for all straight orthogonal, and the top & bottom layers of hexes
            // For the middle layers, this shifts to the other side
            float halfCheatOffsetFactor = 0, fullOffsetFactor = 0;
            tileMap.data.GetTileOffset(out halfCheatOffsetFactor, out fullOffsetFactor);

            int[] chunkSpriteIds = chunk.spriteIds;
            for (int y = 0; y < tileMap.partitionSizeY; ++y)
            {
                // Odd map rows are shifted by halfCheatOffsetFactor tiles in x. With a factor of
                // 0.5 and baseY+y = 3, tile x=2 starts at 2.5 tile widths, while row 4 gets no
                // shift.
                float cheatOffset = ((baseY + y) & 1) * halfCheatOffsetFactor;
                for (int x = 0; x < tileMap.partitionSizeX; ++x)
                {
                    int tile = chunkSpriteIds[y * tileMap.partitionSizeX + x];
                    Vector3 tilePos = new Vector3(tileSize.x * (x + cheatOffset), tileSize.y * y, 0);

                    if (tile == -1) // empty tile
                        continue;
                    else if (tile < 0 || tile >= spriteCollectionInstSpriteDefsLen) // overflow or garbage
                        continue;
                    else if (dataTilePrefabs[tile])
                        continue;

                    tk2dSpriteDefinition def = tileMap.SpriteCollectionInst.spriteDefinitions[tile];
                    int baseIndex = vin.Count;
                    if (def.colliderType == tk2dSpriteDefinition.ColliderType.Box)
                    {
                        // right hand rule, y+ is forward or up
                        // top of face down (-z)
                        Vector3 v0 = def.colliderVertices[0] + tilePos;
                        // colliderVertices[0] acts as the box centre and [1] as its half-extents.
                        // A centre of (0.5,0.5,0) and half size (0.5,0.5,1) give corners from
                        // (0,0,-1) to (1,1,1) before the tile offset.
                        Vector3 v1 = def.colliderVertices[1];
                        Vector3 vmin = v0 - v1;
                        Vector3 vmax = v0 + v1;

                        vin.Add(new Vector3(vmin.x, vmin.y, vmin.z));
                        vin.Add(new Vector3(vmin.x, vmin.y, vmax.z));
                        vin.Add(new Vector3(vmax.x, vmin.y, vmin.z));
                        vin.Add(new Vector3(vmax.x, vmin.y, vmax.z));

                        vin.Add(new Vector3(vmin.x, vmax.y, vmin.z));
                        vin.Add(new Vector3(vmin.x, vmax.y, vmax.z));
                        vin.Add(new Vector3(vmax.x, vmax.y, vmin.z));
                        vin.Add(new Vector3(vmax.x, vmax.y, vmax.z));

                        // These eight triangles cover four faces: y-min (corners 0-3), y-max
                        // (4-7), x-max (2,3,6,7) and x-min (0,1,4,5); no faces are generated at
                        // min or max z.
                        int[] boxIndices = new int[] {
							2, 1, 0,
							3, 1, 2,
							4, 5, 6,
							6, 5, 7,
							6, 7, 3,
							6, 3, 2,
							1, 5, 4,
							0, 1, 4,
						};
                        foreach (int v in boxIndices)
                            iin.Add(baseIndex + v);
                    }
                    else if (def.colliderType == tk2dSpriteDefinition.ColliderType.Mesh)
                    {
                        // note - meshes are high poly and require a lot of processing per instance
                        int numPoints = def.colliderVertices.Length;
                        for (int i = 0; i < numPoints; ++i)
                        {
                            Vector3 v = def.colliderVertices[i] + tilePos;
                            vin.Add(v);
                        }
                        foreach (int v in def.colliderIndicesFwd)
                            iin.Add(baseIndex + v);
                    }
                }
            }
            vertices = vin.ToArray();
            indices = iin.ToArray();
        }

        /// <summary>
        /// Orders positions by x, then y, then z, treating differences up to 0.01 as equal and
        /// returning only -1, 0 or 1. For a=(0.005,2,0) and b=(0,1,0), the x difference is ignored
        /// and the y difference gives 1.
        /// </summary>
        static int CompareWeldVertices( Vector3 a, Vector3 b )
        {
            float tol = 0.01f;
            float diffx = a.x - b.x;
            if ( Mathf.Abs( diffx ) > tol )
                return (int)Mathf.Sign( diffx );

            float diffy = a.y - b.y;
            if ( Mathf.Abs( diffy ) > tol )
                return (int)Mathf.Sign( diffy );

            float diffz = a.z - b.z;
            if ( Mathf.Abs( diffz ) > tol )
                return (int)Mathf.Sign( diffz );

            return 0;
        }

        /// <summary>
        /// Sorts a permutation of vertex numbers by position, then walks it and keeps one output
        /// vertex for each run of positions that compare equal to the last kept one. sortedIndices
        /// maps every input vertex to its output number, and the index array is rewritten through
        /// it. Two corners at x=1.0 and x=1.006 with equal y and z collapse into one vertex at the
        /// position that sorted first.
        /// </summary>
        static Vector3[] WeldVertices( Vector3[] vertices, ref int[] indices )
        {
            int[] vMap = new int[vertices.Length];
            for ( int i = 0; i < vertices.Length; ++i )
                vMap[i] = i;
            Array.Sort( vMap, ( int a, int b ) => { return CompareWeldVertices( vertices[a], vertices[b] ); } );

            List<Vector3> newVertices = new List<Vector3>();
            int[] sortedIndices = new int[vertices.Length];
            
            Vector3 lastVertex = vertices[vMap[0]];
            newVertices.Add( lastVertex );
            sortedIndices[vMap[0]] = newVertices.Count - 1;                
            
            for(int i = 1; i < vMap.Length; ++i)
            {
                Vector3 v = vertices[vMap[i]];
                if ( CompareWeldVertices( v, lastVertex ) != 0 ) // new one
                {
                    lastVertex = v;
                    newVertices.Add( lastVertex );
                    sortedIndices[vMap[i]] = newVertices.Count - 1;
                }
                sortedIndices[vMap[i]] = newVertices.Count - 1; // slight double
            } 
            for ( int i = 0; i < indices.Length; ++i )
                indices[i] = sortedIndices[indices[i]];
            return newVertices.ToArray();
        }

        /// <summary>
        /// Compares two triangles, given as start offsets, index by index and returns the first
        /// non-zero difference itself rather than its sign.
        /// </summary>
        static int CompareDuplicateFaces( int[] indices, int face0index, int face1index )
        {
            for ( int i = 0; i < 3; ++i )
            {
                int diff = indices[face0index + i] - indices[face1index + i];
                if ( diff != 0 )
                    return diff;
            }
            return 0;
        }

        /// <summary>
        /// Drops every pair of triangles that use the same three vertices in any winding, which
        /// removes the walls shared by two welded neighbouring boxes. Each face is copied with its
        /// indices sorted, so (0,1,2) and (2,1,0) compare equal, and the face offsets are sorted by
        /// that copy. Equal neighbours are skipped together, and surviving faces keep their
        /// original winding but come out in sorted order. A third identical face after a skipped
        /// pair is kept.
        /// </summary>
        static int[] RemoveDuplicateFaces( int[] indices )
        {
            int[] sortedFaceIndices = new int[indices.Length];
            for ( int i = 0; i < indices.Length; i += 3 )
            {
                int[] face = new int[] { indices[i], indices[i + 1], indices[i + 2] };
                Array.Sort( face ); 
                sortedFaceIndices[i + 0] = face[0];
                sortedFaceIndices[i + 1] = face[1];
                sortedFaceIndices[i + 2] = face[2];
            }

            // Get sort indices to sort faces out of subset
            int[] indMap = new int[indices.Length / 3];
            for ( int i = 0; i < indices.Length; i += 3 )
                indMap[i / 3] = i;

            Array.Sort( indMap, ( int a, int b ) => { return CompareDuplicateFaces( sortedFaceIndices, a, b ); } );
            
            List<int> newIndices = new List<int>();
            
            for ( int i = 0; i < indMap.Length; ++i )
            {
                if ( i != indMap.Length-1 && 
                     CompareDuplicateFaces( sortedFaceIndices, indMap[i], indMap[i+1]) == 0 )
                {
                    i++; // skip face
                    continue;
                }
                for ( int j = 0; j < 3; ++j )
                    newIndices.Add( indices[indMap[i]+j] ); // not sorted version!
            }            
            return newIndices.ToArray();
        }
    } // class
} // namespace
