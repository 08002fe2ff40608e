// A plain stand-in for the parts of the Unity engine that this project's scripts call, written for
// this project; it is not the engine. Engine runs the scripts frame by frame at 60 frames a second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a - b).x * (a - b).x + (a - b).y * (a - b).y + (a - b).z * (a - b).z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct LayerMask
    {
        int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public static float Abs(float f) => MathF.Abs(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        /// <summary>
        /// When a equals b this divides by zero, giving NaN or a clamped 0 or 1, where Unity
        /// returns 0.
        /// </summary>
        public static float InverseLerp(float a, float b, float value) => Math.Clamp((value - a) / (b - a), 0, 1);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s per frame; Unity's deltaTime follows the real frame time.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static float time => Engine.frame / 60f;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            // Each component is copied with its field values, then pointed at the clone's own parts.
            var copies = new Dictionary<object, object> { [original] = clone };
            clone.components.Clear();
            foreach (var component in original.components)
            {
                clone.components.Add((Component)(copies[component] = component.MemberwiseClone()));
            }
            foreach (var component in clone.components)
            {
                foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.GetValue(component) is object value && copies.TryGetValue(value, out var copy))
                    {
                        field.SetValue(component, copy);
                    }
                }
            }
            clone.transform = (Transform)copies[original.transform];
            clone.transform.position = position;
            clone.components.ForEach(component => Engine.Call(component, "Awake"));
            return clone;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only GameObjects are removed; destroying a component does nothing here, whereas
            // Unity removes that component.
            Engine.Run(null, Engine.Once(() => Engine.objects.Remove(obj as GameObject)), t);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get; private set; } = true;
        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeInHierarchy = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, transform = transform };
            component.transform ??= component as Transform;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Behaviours without the method are skipped silently, and a message with no receiver
        /// raises no error, whereas Unity's default options log one.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Run(this, Engine.Once(() => Engine.Call(this, methodName)), time);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = Engine.Run(this, routine, 0);
            Engine.Resume(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.routines.Remove(routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int due;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float size => radius * transform.localScale.x;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    // Falls under gravity from the moment it is added.
    public class Rigidbody2D : MonoBehaviour
    {
        float velocity;

        /// <summary>
        /// It only falls: nothing stops it at a collider, while a Unity body is stopped by
        /// non-trigger colliders.
        /// </summary>
        void FixedUpdate()
        {
            velocity -= 9.81f * Time.deltaTime;
            transform.position += new Vector3(0, velocity * Time.deltaTime);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        // The nearest circle on the layers that the ray meets within the distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var circle in Engine.Live<CircleCollider2D>().Where(c => (layerMask >> c.gameObject.layer & 1) != 0))
            {
                Vector3 offset = (Vector3)origin - circle.transform.position;
                float along = offset.x * direction.x + offset.y * direction.y;
                float square = along * along - offset.x * offset.x - offset.y * offset.y + circle.size * circle.size;
                float near = Math.Max(0, -along - MathF.Sqrt(square));
                if (square >= 0 && -along + MathF.Sqrt(square) >= 0 && near <= distance && (hit.collider == null || near < hit.distance))
                {
                    hit = new RaycastHit2D { collider = circle, distance = near, point = new Vector2(origin.x + direction.x * near, origin.y + direction.y * near) };
                }
            }
            return hit;
        }
    }

    public class Camera : Component
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(camera => camera.CompareTag("MainCamera"));
    }

    // Records the lines drawn in the current frame, with their colour and the material last set.
    public static class GL
    {
        public const int LINES = 1;
        public static List<(Vector3 start, Vector3 end, Color color, Material material)> lines = new List<(Vector3, Vector3, Color, Material)>();
        internal static Material material;
        static Color color;
        static Vector3? start;

        /// <summary>
        /// The mode is ignored and vertices always pair into lines, where Unity draws the primitive
        /// that the mode names.
        /// </summary>
        public static void Begin(int mode) => start = null;
        public static void End() { }
        public static void Color(Color c) => color = c;
        public static void Vertex3(float x, float y, float z) => Vertex(new Vector3(x, y, z));

        public static void Vertex(Vector3 v)
        {
            if (start == null)
            {
                start = v;
                return;
            }
            lines.Add((start.Value, v, color, material));
            start = null;
        }

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
    }

    public class Material : Object
    {
        public void SetPass(int pass) => GL.material = this;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta, anchorMax;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class AudioSource : Component
    {
        int played = -60;
        /// <summary>
        /// Counts as playing for 60 frames after Play whatever the clip, where Unity follows the
        /// clip's length.
        /// </summary>
        public bool isPlaying => Engine.frame - played < 60;

        public void Play()
        {
            Console.WriteLine("play " + gameObject.name);
            played = Engine.frame;
        }
    }

    public static class Input
    {
        internal static string[] pressed = { };
        public static bool GetKeyDown(string name) => pressed.Contains(name);
        /// <summary>
        /// Buttons are matched by the typed word itself, where Unity maps a button name to keys in
        /// its input settings.
        /// </summary>
        public static bool GetButtonDown(string name) => pressed.Contains(name);
    }

    // The host's side: its scene builders, the live objects, and the frames.
    public static class Engine
    {
        public static Action[] scenes;
        public static int scene, frame;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int load = -1;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Load(int index)
        {
            Console.WriteLine("scene " + index);
            objects.Clear();
            routines.Clear();
            touching.Clear();
            scene = index;
            scenes[index]();
        }

        public static void Step(params string[] pressed)
        {
            Input.pressed = pressed;
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Live<MonoBehaviour>().ForEach(behaviour => Call(behaviour, "Update"));
            // FixedUpdate runs once, after Update, each frame, and coroutines resume after
            // rendering; Unity runs FixedUpdate at its own rate before Update and resumes
            // coroutines before rendering.
            Live<MonoBehaviour>().ForEach(behaviour => Call(behaviour, "FixedUpdate"));
            Contacts();
            GL.lines.Clear();
            Live<Camera>().ForEach(camera => camera.gameObject.SendMessage("OnPostRender", null));
            foreach (var routine in routines.ToList())
            {
                // A routine stops only when its owner leaves objects; Unity also stops an object's
                // coroutines when the object is deactivated.
                if (routine.owner != null && !objects.Contains(routine.owner.gameObject))
                {
                    routines.Remove(routine);
                }
                else if (routine.due <= frame && routines.Contains(routine))
                {
                    Resume(routine);
                }
            }
            if (load >= 0)
            {
                Load(load);
                load = -1;
            }
            frame++;
        }

        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        // Both objects hear of two colliders' first overlap where one of them has a Rigidbody2D.
        static void Contacts()
        {
            var colliders = Live<CircleCollider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders)
            {
                foreach (var b in colliders.Where(b => b != a && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)))
                {
                    if (Vector3.Distance(a.transform.position, b.transform.position) <= a.size + b.size && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        object other = a.isTrigger || b.isTrigger ? b : new Collision2D { gameObject = b.gameObject };
                        a.gameObject.SendMessage(other is Collision2D ? "OnCollisionEnter2D" : "OnTriggerEnter2D", other);
                    }
                }
            }
            touching = now;
        }

        internal static void Call(object target, string methodName, object value = null)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, float delay)
        {
            // Delays round to whole frames: 0.01 s becomes one frame and 0.005 s none, where Unity
            // measures real time.
            var coroutine = new Coroutine { owner = owner, routine = routine, due = frame + (int)MathF.Round(delay * 60) };
            routines.Add(coroutine);
            return coroutine;
        }

        // Runs a routine to its next yield: null waits a frame, WaitForSeconds its time.
        internal static void Resume(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                routines.Remove(coroutine);
                return;
            }
            var wait = coroutine.routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds waits one frame, so yielding another coroutine
            // does not wait for it to finish as in Unity.
            coroutine.due = frame + (wait == null ? 1 : (int)MathF.Round(wait.seconds * 60));
        }

        internal static IEnumerator Once(Action action)
        {
            action();
            yield break;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene loads at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.load = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }
}
