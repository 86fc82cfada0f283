/*
 * Serializable holder for an int, a float and a string value; the constructor starts the string
 * empty instead of null.
 */
using System;

namespace tk2dRuntime.TileMap
{
    [System.Serializable]
    public class TileInfo
    {
        // Common fields between modes
        public int intVal;
        public float floatVal;
        public string stringVal;

        public TileInfo()
        {
            floatVal = 0.0f;
            stringVal = System.String.Empty;
        }
    }
}
