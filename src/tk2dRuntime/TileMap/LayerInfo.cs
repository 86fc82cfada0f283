/*
 * Serializable per-layer settings: z defaults to 0.1, vertex colours and colliders are on, mesh
 * generation is not skipped, and unityLayer is 0.
 */
using System;

namespace tk2dRuntime.TileMap
{
    [System.Serializable]
    public class LayerInfo
    {
        public string name;
        public int hash;
        public float z = 0.1f;
        public bool useColor;
        public bool generateCollider;
        public int unityLayer;
        public bool skipMeshGeneration;

        public LayerInfo()
        {
            unityLayer = 0;
            useColor = true;
            generateCollider = true;
            skipMeshGeneration = false;
        }
    }
}
