// Stand-in for 2D Toolkit's tile-map runtime internals: Layer, SpriteChunk, ColorChannel, ColorChunk and BuilderUtil
// (2D Toolkit, not available here). A layer is a grid of chunks of divX x divY tiles; a colour channel keeps
// one colour per tile corner in chunks of the same size, each chunk (divX + 1) x (divY + 1) corners.
using UnityEngine;

namespace tk2dRuntime.TileMap
{
    public class SpriteChunk
    {
        public int[] spriteIds;
        public GameObject gameObject;
        public Mesh mesh;
        public MeshCollider meshCollider;
        public Mesh colliderMesh;

        public SpriteChunk(int width, int height)
        {
            spriteIds = new int[width * height];
            for (int i = 0; i < spriteIds.Length; ++i)
                spriteIds[i] = -1;
        }

        public bool Dirty { get; set; }

        public bool IsEmpty
        {
            get
            {
                foreach (int id in spriteIds)
                    if (id >= 0)
                        return false;
                return true;
            }
        }

        public void DestroyColliderData(tk2dTileMap tileMap)
        {
            if (colliderMesh != null)
                Object.DestroyImmediate(colliderMesh);
            if (meshCollider != null)
                Object.DestroyImmediate(meshCollider);
            colliderMesh = null;
            meshCollider = null;
        }
    }

    public class Layer
    {
        public int numRows;
        public int numColumns;
        public int divX;
        public int divY;

        SpriteChunk[] chunks;

        public Layer(int width, int height, int divX, int divY)
        {
            this.divX = divX;
            this.divY = divY;
            numColumns = (width + divX - 1) / divX;
            numRows = (height + divY - 1) / divY;
            chunks = new SpriteChunk[numColumns * numRows];
            for (int i = 0; i < chunks.Length; ++i)
                chunks[i] = new SpriteChunk(divX, divY);
        }

        public bool IsEmpty
        {
            get
            {
                foreach (SpriteChunk chunk in chunks)
                    if (!chunk.IsEmpty)
                        return false;
                return true;
            }
        }

        public SpriteChunk GetChunk(int x, int y)
        {
            return chunks[y * numColumns + x];
        }

        // Puts sprite id tile (-1 for none) at tile (x, y) of the layer.
        public void SetTile(int x, int y, int tile)
        {
            SpriteChunk chunk = GetChunk(x / divX, y / divY);
            chunk.spriteIds[(y % divY) * divX + x % divX] = tile;
            chunk.Dirty = true;
        }
    }

    public class ColorChunk
    {
        public Color32[] colors = new Color32[0];

        public bool Dirty { get; set; }
    }

    public class ColorChannel
    {
        public Color clearColor = Color.white;

        int numColumns;
        int numRows;
        int divX;
        int divY;
        ColorChunk[] chunks;

        public ColorChannel(int width, int height, int divX, int divY)
        {
            this.divX = divX;
            this.divY = divY;
            numColumns = (width + divX - 1) / divX;
            numRows = (height + divY - 1) / divY;
            chunks = new ColorChunk[numColumns * numRows];
            for (int i = 0; i < chunks.Length; ++i)
                chunks[i] = new ColorChunk();
        }

        // True while no corner has been given a colour.
        public bool IsEmpty
        {
            get
            {
                foreach (ColorChunk chunk in chunks)
                    if (chunk.colors.Length > 0)
                        return false;
                return true;
            }
        }

        public ColorChunk GetChunk(int x, int y)
        {
            return chunks[y * numColumns + x];
        }

        // Colours tile corner (x, y), 0..width by 0..height. A corner on a chunk edge belongs to every chunk
        // that shares it; a chunk's first colour fills its other corners with clearColor.
        public void SetColor(int x, int y, Color color)
        {
            int stride = divX + 1;
            for (int cy = Mathf.Max(0, (y - 1) / divY); cy <= Mathf.Min(numRows - 1, y / divY); ++cy)
            {
                for (int cx = Mathf.Max(0, (x - 1) / divX); cx <= Mathf.Min(numColumns - 1, x / divX); ++cx)
                {
                    int lx = x - cx * divX, ly = y - cy * divY;
                    if (lx < 0 || lx > divX || ly < 0 || ly > divY)
                        continue;
                    ColorChunk chunk = GetChunk(cx, cy);
                    if (chunk.colors.Length == 0)
                    {
                        chunk.colors = new Color32[stride * (divY + 1)];
                        for (int i = 0; i < chunk.colors.Length; ++i)
                            chunk.colors[i] = clearColor;
                    }
                    chunk.colors[ly * stride + lx] = color;
                    chunk.Dirty = true;
                }
            }
        }
    }

    public static class BuilderUtil
    {
        // The order tiles are visited in, starting from the named corner; the ends are exclusive.
        public static void GetLoopOrder(tk2dTileMapData.SortMethod sortMethod, int w, int h, out int x0, out int x1, out int dx, out int y0, out int y1, out int dy)
        {
            bool fromRight = sortMethod == tk2dTileMapData.SortMethod.BottomRight || sortMethod == tk2dTileMapData.SortMethod.TopRight;
            bool fromTop = sortMethod == tk2dTileMapData.SortMethod.TopLeft || sortMethod == tk2dTileMapData.SortMethod.TopRight;
            x0 = fromRight ? w - 1 : 0;
            x1 = fromRight ? -1 : w;
            dx = fromRight ? -1 : 1;
            y0 = fromTop ? h - 1 : 0;
            y1 = fromTop ? -1 : h;
            dy = fromTop ? -1 : 1;
        }

        // Makes the objects that carry the chunk meshes: one child of the map per layer, named after it and set
        // in front of the one before by the layer's z, and under it one per chunk with a MeshFilter and a renderer.
        public static void CreateRenderData(tk2dTileMap tileMap)
        {
            float z = 0f;
            for (int i = 0; i < tileMap.Layers.Length; ++i)
            {
                dynamic info = tileMap.data.Layers[i];
                if (i > 0)
                    z -= (float)info.z;
                GameObject layerObject = new GameObject((string)info.name);
                layerObject.transform.parent = tileMap.transform;
                layerObject.transform.localPosition = new Vector3(0f, 0f, z);

                Layer layer = tileMap.Layers[i];
                for (int y = 0; y < layer.numRows; ++y)
                {
                    for (int x = 0; x < layer.numColumns; ++x)
                    {
                        GameObject chunkObject = new GameObject("Chunk " + x + " " + y);
                        chunkObject.layer = (int)info.unityLayer;
                        chunkObject.transform.parent = layerObject.transform;
                        chunkObject.transform.localPosition = new Vector3(x * layer.divX * tileMap.data.tileSize.x, y * layer.divY * tileMap.data.tileSize.y, 0f);
                        chunkObject.AddComponent<MeshFilter>();
                        chunkObject.AddComponent<MeshRenderer>();
                        layer.GetChunk(x, y).gameObject = chunkObject;
                    }
                }
            }
        }
    }
}
