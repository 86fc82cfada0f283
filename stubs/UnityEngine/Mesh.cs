// Stand-in for UnityEngine.Mesh (Unity engine, not available here): keeps its data so counts can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        List<int[]> subMeshes = new List<int[]> { new int[0] };

        /// <summary>
        /// Any array is accepted in this stub, while Unity reports an error when the new vertices
        /// are fewer than the triangles reference.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector3[] normals { get; private set; } = new Vector3[0];
        public Bounds bounds { get; private set; }

        // All submeshes' triangles, one after another; setting them makes one submesh.
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] t in subMeshes)
                {
                    all.AddRange(t);
                }
                return all.ToArray();
            }
            // Assigning triangles leaves bounds unchanged in this stub, unlike Unity, which
            // recalculates the bounds on assignment. It also takes indices that point past the
            // vertex array, which Unity rejects with an error.
            set
            {
                subMeshes = new List<int[]> { value };
            }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set
            {
                while (subMeshes.Count < value)
                {
                    subMeshes.Add(new int[0]);
                }
                subMeshes.RemoveRange(value, subMeshes.Count - value);
            }
        }

        public void SetTriangles(int[] triangles, int submesh) { subMeshes[submesh] = triangles; }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            colors = new Color[0];
            normals = new Vector3[0];
            subMeshes = new List<int[]> { new int[0] };
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Vector3 lo = vertices[0], hi = vertices[0];
            foreach (Vector3 v in vertices)
            {
                lo = new Vector3(System.Math.Min(lo.x, v.x), System.Math.Min(lo.y, v.y), System.Math.Min(lo.z, v.z));
                hi = new Vector3(System.Math.Max(hi.x, v.x), System.Math.Max(hi.y, v.y), System.Math.Max(hi.z, v.z));
            }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        // Each vertex gets the normalised sum of the face normals of the triangles that use it.
        public void RecalculateNormals()
        {
            normals = new Vector3[vertices.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 e1 = vertices[t[i + 1]] - vertices[t[i]], e2 = vertices[t[i + 2]] - vertices[t[i]];
                Vector3 n = new Vector3(e1.y * e2.z - e1.z * e2.y, e1.z * e2.x - e1.x * e2.z, e1.x * e2.y - e1.y * e2.x);
                normals[t[i]] += n;
                normals[t[i + 1]] += n;
                normals[t[i + 2]] += n;
            }
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = normals[i].normalized;
            }
        }
    }
}
