// Stand-in for UnityEngine.Material, Texture, Texture2D, TextAsset and Resources (Unity engine, not available here).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
            bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
            text = Encoding.UTF8.GetString(bytes);
        }

        public string text { get; private set; }
        public byte[] bytes { get; private set; }
    }

    public static class Resources
    {
        // Reads AppContext.BaseDirectory/Resources/<path>.txt, .json or .bytes as a TextAsset; null when none is there.
        public static Object Load(string path, Type systemTypeInstance = null)
        {
            // Only a TextAsset can come back here, while Unity's Resources.Load also returns
            // textures, materials, prefabs and other assets of the asked type.
            if (systemTypeInstance != null && !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
            {
                if (File.Exists(basePath + ext))
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(basePath + ext));
                    asset.name = path.Substring(path.LastIndexOf('/') + 1);
                    return asset;
                }
            }
            return null;
        }
    }
}
