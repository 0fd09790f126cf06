// A plain stand-in of the Unity engine, not the engine: only the members that src/ calls, plus the
// host side (Engine, Input.SetKey/SetAxis/joystickNames, GameObject.AddComponent) with which
// example/ and tests/ build scenes, run frames of 0.02 s and feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        // As in Unity, vectors closer than 1e-5 are equal.
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return current + toTarget / distance * maxDistanceDelta;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis / axis.magnitude;
            float half = angle * Mathf.Deg2Rad / 2;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        /// <summary>
        /// Unity's order: z first, then x, then y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float ex = (float)Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
                float ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        private static float Degrees(float radians)
        {
            // Angles are rounded to four decimals before wrapping into 0 to 360, so -90 reads as
            // 270. Unity wraps the same way but does not round.
            float d = (float)Math.Round(radians * Mathf.Rad2Deg, 4) % 360;
            return d < 0 ? d + 360 : d;
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            // t is not clamped here, unlike Unity's Quaternion.Slerp, which clamps it to 0 to 1.
            float wa = 1 - t;
            float wb = t;
            if (dot < 0.9999f)
            {
                double angle = Math.Acos(dot);
                wa = (float)(Math.Sin(wa * angle) / Math.Sin(angle));
                wb = (float)(Math.Sin(wb * angle) / Math.Sin(angle));
            }
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public const float Deg2Rad = (float)(Math.PI / 180);

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, in Update as in FixedUpdate, so Time.time after
        /// 50 frames is 1.00. In Unity, deltaTime in Update follows the real frame rate.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static float time { get { return (float)(Engine.frameCount * 0.02); } }
    }

    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        internal bool destroyed;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // The new component gets no Awake here until the scene load or the next Engine.Run
            // frame, while Unity's AddComponent calls Awake at once on an active object.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            // Inactive children are searched too, unlike Unity's GetComponentInChildren, which
            // skips inactive objects unless includeInactive is set.
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>
        /// Making an object inactive stops the coroutines of its behaviours and of those below it.
        /// </summary>
        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable message is sent here, unlike Unity.
            activeSelf = value;
            foreach (Coroutine routine in Engine.coroutines.Where(c => !c.owner.gameObject.activeInHierarchy))
            {
                routine.done = true;
            }
        }

        public static GameObject Find(string name)
        {
            // Only a whole name matches here, while Unity's Find also takes a path such as
            // Parent/Child.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, while Unity throws.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// This is a field here, so its parts can be assigned in place. In Unity, localPosition is
        /// a property that returns a copy.
        /// </summary>
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            // localScale plays no part in world positions here, while Unity scales the local
            // position by the parent's scale.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even on an inactive object here, while Unity refuses with an
            // error.
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine routine in Engine.coroutines.Where(c => c.owner == this))
            {
                routine.done = true;
            }
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Time is never scaled here, so real time and game time are the same.
    /// </summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    /// <summary>
    /// A yielded IEnumerator runs nested; the outer one goes on when it ends.
    /// </summary>
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private float resumeAt;
        private int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Due { get { return !done && yieldFrame < Engine.frameCount && Time.time >= resumeAt - 1e-4f; } }

        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more = false;
                if (!Engine.Guard(() => more = top.MoveNext(), owner))
                {
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // Anything that is neither an IEnumerator nor a WaitForSeconds, such as a yielded
                // Coroutine, only waits until the next frame. Unity waits for a yielded Coroutine
                // to finish.
                WaitForSeconds wait = top.Current as WaitForSeconds;
                resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
                yieldFrame = Engine.frameCount;
                return;
            }
            done = true;
        }
    }

    public class Animator : Component
    {
        public readonly List<string> triggers = new List<string>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Triggers are only recorded, in order, and never consumed, while Unity's Animator
        /// consumes a trigger when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    }

    public class Sprite
    {
        public string name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true once Play is called, while in Unity it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds a file of that name, any extension, in the Resources folder beside the program.
        /// </summary>
        public static T Load<T>(string path) where T : Sprite, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Only files directly in the folder match, so a path with a subfolder such as a/b is
            // never found, unlike Unity's Resources.Load.
            bool found = Directory.Exists(folder) && Directory.EnumerateFiles(folder).Any(f => Path.GetFileNameWithoutExtension(f) == path);
            return found ? new T { name = path } : null;
        }
    }

    public enum KeyCode
    {
        A, D, S, W, Z, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, JoystickButton0
    }

    public static class Input
    {
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> pressed = new HashSet<string>();
        private static HashSet<string> down = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static string[] joystickNames = new string[0];

        public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
        /// <summary>
        /// Names are compared exactly as given, so GetKey(KeyCode.A) reads the entry A and
        /// GetKey("a") reads a separate one, where Unity treats both as the same key.
        /// </summary>
        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        /// <summary>
        /// An unset axis reads 0 and a set value is returned at once, while Unity throws for an
        /// axis name not defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }
        public static string[] GetJoystickNames() { return joystickNames; }

        /// <summary>
        /// Holds or releases a key by KeyCode name or key name; a key that goes down reads as down in
        /// the next frame only.
        /// </summary>
        public static void SetKey(string name, bool hold)
        {
            if (hold && held.Add(name))
            {
                pressed.Add(name);
            }
            if (!hold)
            {
                held.Remove(name);
            }
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
            axes.Clear();
        }
    }

    public class Collider : Component
    {
        /// <summary>
        /// Every Collider here is an axis-aligned box that ignores the transform's rotation and
        /// scale, unlike Unity's BoxCollider.
        /// </summary>
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal Vector3 min { get { return transform.position + center - size / 2; } }
        internal Vector3 max { get { return transform.position + center + size / 2; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        internal Vector3 force;

        public void AddForce(Vector3 force) { this.force += force; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>
    /// Axis-aligned boxes, no gravity and no collision response: the scripts push their own.
    /// </summary>
    public static class Physics
    {
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance);
        }

        /// <summary>
        /// Hits the nearest solid collider that the ray enters; one that holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            Vector3 d = direction / direction.magnitude;
            // Triggers are never hit here, while Unity's raycasts hit triggers under the default
            // query settings.
            foreach (Collider box in Colliders().Where(c => !c.isTrigger))
            {
                Vector3 min = box.min;
                Vector3 max = box.max;
                float near = float.NegativeInfinity;
                float far = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (Math.Abs(d[axis]) < 1e-9f)
                    {
                        near = origin[axis] < min[axis] || origin[axis] > max[axis] ? float.PositiveInfinity : near;
                        continue;
                    }
                    float t1 = (min[axis] - origin[axis]) / d[axis];
                    float t2 = (max[axis] - origin[axis]) / d[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= hitInfo.distance)
                {
                    hitInfo = new RaycastHit { distance = near, collider = box };
                }
            }
            if (hitInfo.collider == null)
            {
                hitInfo = new RaycastHit();
                return false;
            }
            return true;
        }

        private static List<Collider> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).ToList();
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.min;
            Vector3 aMax = a.max;
            Vector3 bMin = b.min;
            Vector3 bMax = b.max;
            for (int axis = 0; axis < 3; axis++)
            {
                if (aMin[axis] >= bMax[axis] || aMax[axis] <= bMin[axis])
                {
                    return false;
                }
            }
            return true;
        }

        internal static void Reset() { contacts.Clear(); }

        /// <summary>
        /// Moves the bodies, then sends the trigger and collision messages of pairs in which one side
        /// has a Rigidbody.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()))
            {
                body.velocity += body.force / body.mass * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
                body.force = Vector3.zero;
            }
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if ((a.attachedRigidbody != null || b.attachedRigidbody != null) && a.attachedRigidbody != b.attachedRigidbody && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            // No OnCollisionStay or OnCollisionExit is sent here, unlike Unity.
            foreach ((Collider a, Collider b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!contacts.Contains((a, b)))
                {
                    Send(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                }
                if (trigger)
                {
                    Send(a, b, "OnTriggerStay");
                }
            }
            foreach ((Collider a, Collider b) in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Send(a, b, "OnTriggerExit");
            }
            contacts = now;
        }

        private static void Send(Collider a, Collider b, string message)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }

        private static void SendTo(Collider self, Collider other, string message)
        {
            object argument = message == "OnCollisionEnter" ? new Collision { collider = other } : (object)other;
            List<GameObject> receivers = new List<GameObject> { self.gameObject };
            if (self.attachedRigidbody != null && self.attachedRigidbody.gameObject != self.gameObject)
            {
                receivers.Add(self.attachedRigidbody.gameObject);
            }
            foreach (GameObject receiver in receivers.Where(r => r.activeInHierarchy))
            {
                foreach (MonoBehaviour behaviour in receiver.GetComponents<MonoBehaviour>())
                {
                    Engine.Send(behaviour, message, argument);
                }
            }
        }
    }

    /// <summary>
    /// The host's part: the registered scenes and the frame loop.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int sceneIndex { get; private set; }
        public static int frameCount { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int pendingScene = -1;

        /// <summary>
        /// Starts afresh in a scene: no keys held, no axes set, the clock at zero.
        /// </summary>
        public static void Start(int index)
        {
            Input.Reset();
            frameCount = 0;
            Load(index);
        }

        /// <summary>
        /// Each frame: Start of new behaviours, FixedUpdate, the physics step, Update, coroutines,
        /// then a pending scene load.
        /// </summary>
        public static void Run(int frames)
        {
            for (int f = 0; f < frames; f++)
            {
                Input.BeginFrame();
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
                {
                    Awake(behaviour);
                    behaviour.started = true;
                    Send(behaviour, "Start", null);
                }
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    Send(behaviour, "FixedUpdate", null);
                }
                Physics.Step();
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    // No LateUpdate is sent in this loop, unlike Unity.
                    Send(behaviour, "Update", null);
                }
                foreach (Coroutine routine in coroutines.ToArray().Where(c => c.Due))
                {
                    routine.Step();
                }
                coroutines.RemoveAll(c => c.done);
                if (pendingScene >= 0)
                {
                    Load(pendingScene);
                }
                frameCount++;
            }
        }

        private static void Load(int index)
        {
            foreach (GameObject gameObject in objects)
            {
                // Unloaded objects get no OnDestroy here, unlike Unity.
                gameObject.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            Physics.Reset();
            pendingScene = -1;
            sceneIndex = index;
            scenes[index]();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Awake(behaviour);
            }
        }

        private static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake", null);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        /// <summary>
        /// Calls a message method, public or private, when the behaviour has one and is active.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, object argument)
        {
            if (!behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                Guard(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument }), behaviour);
            }
        }

        /// <summary>
        /// As in Unity, a script's exception is printed and the frame goes on.
        /// </summary>
        internal static bool Guard(Action action, MonoBehaviour behaviour)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Console.Error.WriteLine(inner.GetType().Name + " in " + behaviour.GetType().Name + ": " + inner.Message);
                return false;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
