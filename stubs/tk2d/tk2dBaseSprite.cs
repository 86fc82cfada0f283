// Stand-in for 2D Toolkit's tk2dBaseSprite, tk2dSprite and tk2dSlicedSprite (2D Toolkit, not available here).
// The art is a blank placeholder: a sprite keeps its id, colour and collection, and measures 64 x 64.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public int spriteId { get; set; }
    public tk2dSpriteCollectionData Collection { get; set; }

    // Every sprite name gets an id worked out from the name alone (FNV-1a over its characters, kept non-negative),
    // the same in every run, so that a saved id shows the same sprite after a restart.
    public int GetSpriteIdByName(string name)
    {
        uint hash = 2166136261;
        foreach (char c in name)
        {
            hash = (hash ^ c) * 16777619;
        }
        return (int)(hash & 0x7fffffff);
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
