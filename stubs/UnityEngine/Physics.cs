// Stand-in for Unity's physics, rendering, audio and video components, plainly: velocity
// integration with no gravity, axis-aligned box overlaps that send OnTriggerEnter or
// OnCollisionEnter once per meeting, and blank assets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
        /// <summary>
        /// The position is ignored and no turning results; in Unity a point away from the centre of
        /// mass also adds torque.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
    }

    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Bounds are a box the size of the transform's localScale around its position; Unity's
        /// colliders use their own center and size, or the mesh for a MeshCollider, scaled in world
        /// space.
        /// </summary>
        internal Vector3 Min => transform.position - transform.localScale / 2;
        internal Vector3 Max => transform.position + transform.localScale / 2;
    }

    public class BoxCollider : Collider { }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>Moves every rigidbody by its velocity, then reports each new overlap of a rigidbody's collider.</summary>
        internal static void Step(float dt)
        {
            List<Collider> colliders = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            foreach (Rigidbody body in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
                body.transform.position += body.velocity * dt;

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a.gameObject, "OnTriggerEnter", b);
                        Tell(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Vector3 point = (Max(a.Min, b.Min) + Min(a.Max, b.Max)) / 2;
                        Tell(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point } } });
                        Tell(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = point } } });
                    }
                }
            touching = now;
        }

        static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(System.Math.Max(a.x, b.x), System.Math.Max(a.y, b.y), System.Math.Max(a.z, b.z));
        static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(System.Math.Min(a.x, b.x), System.Math.Min(a.y, b.y), System.Math.Min(a.z, b.z));

        static void Tell(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour c in go.components.OfType<MonoBehaviour>().ToList())
                if (c.started && c.enabled && go.activeInHierarchy) Engine.Send(c, message, argument);
        }
    }

    public class Mesh : Object
    {
        List<Vector3> vertices = new List<Vector3>(), normals = new List<Vector3>();
        int[] triangles = new int[0];
        public void GetVertices(List<Vector3> into) => into.AddRange(vertices);
        public void GetNormals(List<Vector3> into) => into.AddRange(normals);
        /// <summary>
        /// The submesh index is ignored and all triangles come back; Unity keeps a separate
        /// triangle list per submesh.
        /// </summary>
        public int[] GetTriangles(int submesh) => (int[])triangles.Clone();
        public void SetVertices(List<Vector3> values) => vertices = values.ToList();
        public void SetNormals(List<Vector3> values) => normals = values.ToList();
        public void SetTriangles(int[] values, int submesh) => triangles = (int[])values.Clone();
    }

    public class Material : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Plays for its clip's length (forever when looping); a play is printed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float playedAt = float.NegativeInfinity;
        public bool isPlaying => clip != null && (loop ? playedAt > float.NegativeInfinity : Time.time < playedAt + clip.length);

        public void Play()
        {
            playedAt = Time.time;
            Engine.Print("Audio: " + (clip == null ? "nothing" : clip.name));
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length = 2;
    }

    /// <summary>Plays its clip's length, then stays paused on the last frame.</summary>
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public Texture texture = new Texture();
        double time;
        public bool isPaused => time >= clip.length;
        void Update() => time += Time.deltaTime;
    }
}
