// A plain stand-in for the Unity engine (namespace UnityEngine): only the members that the game's scripts,
// the example and the tests call. The engine itself does not run here; the example plays the host's part.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, an object tests false once it is destroyed, and so do the components of a destroyed object.
        public static implicit operator bool(Object o) => o != null && !o.destroyed && !(o is Component c && c.gameObject.destroyed);

        /// <summary>
        /// Only the name with (Clone) appended, the tag, the position and the rotation are copied,
        /// and the original must be a GameObject; Unity copies every component and accepts any
        /// Object.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destruction takes effect at once here and drops a GameObject from the scene list; Unity
        /// waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            GameObject.scene.Remove(o as GameObject);
        }
    }

    public class GameObject : Object
    {
        // The objects of the one scene; the host clears it to start a new scene.
        public static List<GameObject> scene = new List<GameObject>();
        public string tag = "Untagged";
        public Transform transform;
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public GUITexture guiTexture => GetComponent<GUITexture>();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

        public static GameObject FindGameObjectWithTag(string tag) => scene.Find(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.FindAll(g => g.tag == tag).ToArray();
        public static GameObject Find(string name) => scene.Find(g => g.name == name);

        // Its own components first, then those of its descendants in order.
        public Component[] GetComponentsInChildren(Type type)
        {
            var found = components.FindAll(type.IsInstanceOfType);
            foreach (var child in transform.children)
                found.AddRange(child.gameObject.GetComponentsInChildren(type));
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
        public GUITexture guiTexture => gameObject.GetComponent<GUITexture>();

        public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    // World values only: a child keeps its own position and rotation when its parent moves.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public Vector3 InverseTransformPoint(Vector3 point) => new Quaternion(N.Quaternion.Inverse(rotation.q)) * (point - position);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing here moves a body by its velocity (Race.Step does that), unlike Unity's physics.
        /// </summary>
        public Vector3 velocity;
        public Vector3 centerOfMass;
        public bool freezeRotation;
        public Vector3 worldCenterOfMass => transform.position + transform.rotation * centerOfMass;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius;
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        // Casts against the sphere colliders of the scene; a sphere that holds the ray's origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            var d = N.Vector3.Normalize(direction.v);
            float nearest = float.PositiveInfinity;
            foreach (var g in GameObject.scene)
            {
                var sphere = g.GetComponent<SphereCollider>();
                if (sphere == null)
                    continue;
                var m = (origin - g.transform.position).v;
                float b = N.Vector3.Dot(m, d), c = m.LengthSquared() - sphere.radius * sphere.radius;
                float t = -b - MathF.Sqrt(b * b - c);
                if (c > 0 && t >= 0 && t < nearest)
                    nearest = t;
            }
            if (nearest > maxDistance)
                return false;
            hitInfo.distance = nearest;
            return true;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 v => new N.Vector3(x, y, z);

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => v.Length();
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a.v, b.v);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.v + b.v);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.v - b.v);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.v * f);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    // +x right, +y up, +z forward; a positive turn about +y takes forward toward +x.
    public struct Quaternion
    {
        internal N.Quaternion q;
        internal Quaternion(N.Quaternion q) { this.q = q; }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = N.Vector3.Normalize(forward.v);
            return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(f.X, f.Z), -MathF.Asin(f.Y), 0));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
        public static Vector3 operator *(Quaternion r, Vector3 p) => new Vector3(N.Vector3.Transform(p.v, r.q));
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
    }

    // Set by the host each frame.
    public static class Time
    {
        /// <summary>
        /// Here timeScale does not scale deltaTime, unlike Unity, where it does.
        /// </summary>
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;
    }

    public static class Application
    {
        public static int loadedLevel;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Texture texture;

        // The object's position is in screen fractions; the inset is in pixels from that point.
        public bool HitTest(Vector2 point)
        {
            float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
            return point.x >= x && point.x < x + pixelInset.width && point.y >= y && point.y < y + pixelInset.height;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// This is a settable field that starts true; in Unity it is read-only.
        /// </summary>
        public bool isReadyToPlay = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// Play only sets a flag and no sound plays; in Unity, isPlaying is read-only.
        /// </summary>
        public void Play() => isPlaying = true;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            // The object stays in the scene, unlike Unity, which destroys it once the clip has
            // played.
            var shot = new GameObject("One shot audio");
            shot.transform.position = position;
            var source = shot.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
        }
    }

    // The renderer's stand-in: what is drawn is kept for a caller to read.
    public static class Gizmos
    {
        public static Color color;
        public static List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static List<(Vector3 center, float radius, Color color)> spheres = new List<(Vector3, float, Color)>();
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
        public static void DrawWireSphere(Vector3 center, float radius) => spheres.Add((center, radius, color));
    }
}
