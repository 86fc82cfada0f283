// Stand-in for 2D Toolkit's tk2dTextMesh (2D Toolkit, not available here).
// Keeps the text and how it is shown; nothing is drawn. Placeholder glyphs are 16 x 32 units.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
    public Vector3 scale { get; set; } = new Vector3(1f, 1f, 1f);
    public bool formatting { get; set; }
    public int wordWrapWidth { get; set; }

    // Rebuilds the mesh from the settings above: nothing to draw here.
    public void Commit()
    {
    }

    public Vector2 GetMeshDimensionsForString(string str)
    {
        string[] lines = str.Split('\n');
        int longest = 0;
        foreach (string line in lines)
            if (line.Length > longest)
                longest = line.Length;
        return new Vector2(longest * 16f * scale.x, lines.Length * 32f * scale.y);
    }
}
