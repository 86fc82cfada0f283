// Stand-in for 2D Toolkit's tk2dBaseSprite, tk2dSprite and tk2dSlicedSprite (2D Toolkit, not available here).
// The art is a blank placeholder: a sprite keeps its id, colour and collection, and measures 64 x 64.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    // Every sprite name gets a stable id, the first name asked for 0, the next 1 and so on.
    static readonly Dictionary<string, int> spriteIdsByName = new Dictionary<string, int>();

    public Color color { get; set; } = Color.white;
    public int spriteId { get; set; }
    public tk2dSpriteCollectionData Collection { get; set; }

    public int GetSpriteIdByName(string name)
    {
        int id;
        if (!spriteIdsByName.TryGetValue(name, out id))
        {
            id = spriteIdsByName.Count;
            spriteIdsByName[name] = id;
        }
        return id;
    }

    // Local bounds of the placeholder quad, centred on the sprite.
    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(64f, 64f, 0f));
    }

    // Rebuilds the mesh after a collection change: nothing to draw here.
    public void ForceBuild()
    {
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}
