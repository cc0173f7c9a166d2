// A plain stand-in for the Unity engine, the host that loads the scene and calls the scripts.
// It is not Unity: it holds only the members that the scripts and the example call, and
// Engine.Step() runs one frame (Awake, FixedUpdate, the physics step, Update, then due
// Destroys). No renderer, no sound device, no 2D physics.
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

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();

        public void Normalize() => this = normalized;

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // A rotation, kept as the one axis that the scripts read: its right.
    public struct Quaternion
    {
        internal Vector3 right;

        public static Quaternion identity => new Quaternion { right = new Vector3(1, 0, 0) };
    }

    public static class Mathf
    {
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sin(float f) => MathF.Sin(f);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s here, unlike Unity, where deltaTime is the measured
        /// duration of the frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name) && !last.Contains(name);
    }

    // Unity's log is apart from the game's view: here it is standard error.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class Object
    {
        /// <summary>
        /// Only null gives false here; in Unity, a destroyed object also compares false, but here
        /// an object removed by Destroy still gives true.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = original.transform.localScale;
            // Only the components of the root are copied, and each is a shallow memberwise copy.
            // Unity's Instantiate also copies the children and gives the clone its own copies of
            // serialized lists and arrays.
            foreach (Component component in original.components)
            {
                Component copy = component.Clone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.components.ForEach(Engine.Awake);
            return clone;
        }

        public static void Destroy(GameObject obj, float t = 0) => obj.dies = Engine.time + t;

        public static T[] FindObjectsOfType<T>() => Engine.Live<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal float dies = float.MaxValue;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoke;

        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => this.tag == tag;

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();
        /// <summary>
        /// Only world positions are kept. Moving a parent leaves its children in place, unlike
        /// Unity, where children follow their parent.
        /// </summary>
        public Vector3 position, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform = value;
                // Unlike Unity, a null parent throws here instead of detaching the object.
                // Re-parenting also leaves the object listed among its old parent's children.
                value.children.Add(this);
            }
        }

        public Vector3 right
        {
            get => rotation.right;
            set => rotation.right = value.normalized;
        }

        // Forward at the target, up as near the world's up as it can be: right = up x forward.
        public void LookAt(Transform target) => right = Vector3.Cross(new Vector3(0, 1, 0), target.position - position);

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool isActiveAndEnabled => gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        public Collider collider;

        public Transform transform => collider.transform;
    }

    // The 2D types only compile: the scripts' bodies are 3D, so their 2D handlers never run.
    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform;
    }

    // No sound device: it plays nothing.
    public class AudioSource : Component
    {
        public void Play()
        {
        }
    }

    // The host: the scene, its clock and its keys.
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static float time;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // An empty scene, no key held.
        public static void Reset()
        {
            scene.Clear();
            time = 0;
            touching.Clear();
            Press();
        }

        // A prefab is an asset: it gets no messages and GameObject.Find does not see it.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        // These keys go down now and stay held until the next Press.
        public static void Press(params string[] keys)
        {
            Input.held = new HashSet<string>(keys);
            Input.last = new HashSet<string>();
        }

        public static void Step()
        {
            Live<Component>().ForEach(Awake);
            Call("FixedUpdate");
            Physics();
            Call("Update");
            time += Time.deltaTime;
            scene.RemoveAll(g => g.dies <= time);
            Input.last = Input.held;
        }

        internal static List<T> Live<T>() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        internal static void Awake(Component component)
        {
            if (!component.awoke)
            {
                component.awoke = true;
                Send(component, "Awake");
            }
        }

        private static void Call(string message)
        {
            foreach (Component component in Live<Component>())
            {
                if (component.gameObject.activeInHierarchy)
                {
                    Send(component, message);
                }
            }
        }

        // Bodies move by their velocity; colliders are boxes of localScale around their position.
        // Two that begin to overlap, one at least with a body, get OnTriggerEnter if either is a
        // trigger, else OnCollisionEnter, and a body stops at a collider that has none.
        private static void Physics()
        {
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<(Collider, Rigidbody)> boxes = Live<Collider>().Select(c => (c, c.GetComponent<Rigidbody>())).ToList();
            HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    (Collider a, Rigidbody bodyA) = boxes[i];
                    (Collider b, Rigidbody bodyB) = boxes[j];
                    if ((bodyA || bodyB) && Overlap(a.transform, b.transform) && overlapping.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        if (a.isTrigger || b.isTrigger)
                        {
                            SendAll(a, "OnTriggerEnter", b);
                            SendAll(b, "OnTriggerEnter", a);
                            continue;
                        }
                        if (!bodyB)
                        {
                            bodyA.velocity = new Vector3();
                        }
                        if (!bodyA)
                        {
                            bodyB.velocity = new Vector3();
                        }
                        SendAll(a, "OnCollisionEnter", new Collision { collider = b });
                        SendAll(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            touching = overlapping;
        }

        private static bool Overlap(Transform a, Transform b)
        {
            Vector3 distance = a.position - b.position, reach = (a.localScale + b.localScale) * 0.5f;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }

        private static void SendAll(Collider to, string message, object arg) =>
            to.gameObject.components.ForEach(component => Send(component, message, arg));

        private static void Send(Component component, string message, params object[] args) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);
    }
}
