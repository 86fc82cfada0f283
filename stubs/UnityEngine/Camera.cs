// Stand-in for UnityEngine.Camera (Unity engine, not available here): orthographic only, over a 1280x800 screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        // World units per screen pixel.
        float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        // z of the result = the camera's z + position.z (the distance in front of the camera).
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel,
                               cam.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel,
                               cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Screen.width * 0.5f,
                               (position.y - cam.y) / UnitsPerPixel + Screen.height * 0.5f,
                               position.z - cam.z);
        }

        // From the camera's plane along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(start, new Vector3(0f, 0f, 1f));
        }
    }
}
