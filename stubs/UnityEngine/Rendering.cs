// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, Animation and PlayMode (Unity engine, not available here).
namespace UnityEngine
{
    public enum PlayMode
    {
        StopAll = 4
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] materials { get; set; } = new Material[0];

        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    // A clip plays for a length of scaled time (the SmoothMoves stand-in drives it through PlayFor and Stop).
    public class Animation : Behaviour
    {
        string clip;
        double until;

        public bool isPlaying
        {
            get { return clip != null && Engine.time + 1e-5 < until; }
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && clip == name;
        }

        // Host side: clip plays until seconds of scaled time pass (float.PositiveInfinity: loops until stopped).
        public void PlayFor(string clip, float seconds)
        {
            this.clip = clip;
            until = Engine.time + seconds;
        }

        public void Stop()
        {
            clip = null;
        }
    }
}
