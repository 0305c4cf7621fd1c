// Stand-in for the Unity engine (UnityEngine), which is not on these machines and is not rebuilt:
// objects, components, the messages Awake, OnEnable, OnDisable and Update, and a frame loop that
// the host runs by hand through Engine.RunFrame. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in the engine.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => a is null || b is null ? Dead(a) && Dead(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        private static bool Dead(Object obj) => obj is null || obj.destroyed;

        /// <summary>
        /// Destroys the object at the end of the running frame, or at once outside a frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (Engine.inFrame)
                Engine.doomed.Add(obj);
            else
                obj.Kill();
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.live.SelectMany(go => go.components.Prepend<Object>(go)).OfType<T>().ToArray();
        }

        /// <summary>
        /// Copies the original with its children and components under parent. Public fields and
        /// event listeners that point into the original point into the copy; Awake and OnEnable
        /// run once everything is copied.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
            copy.SetActive(original.activeSelf);
            return copy;
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType());
            copy.activeSelf = false;
            copy.transform.SetParent(parent);
            copies[source] = copy;
            foreach (Component component in source.components)
                copies[component] = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, copies).activeSelf = child.gameObject.activeSelf;
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj && copies.TryGetValue(obj, out Object copy))
                return copy;
            if (value is UnityEvent unityEvent)
                return unityEvent.Copy(call => call.Target is Object target && copies.TryGetValue(target, out Object targetCopy)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), targetCopy, call.Method) : call);
            return value;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A RectTransform among the components takes the place of the plain Transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            live.Add(this);
            transform = (Transform)AddComponent(Array.Find(components, typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour && activeInHierarchy)
                behaviour.Activate(true);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
                Propagate(!wasActive);
        }

        private void Propagate(bool active)
        {
            foreach (Component component in components.ToArray())
                (component as Behaviour)?.Activate(active);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.Propagate(active);
        }

        internal override void Kill()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Kill();
            foreach (Component component in components)
                component.Kill();
            transform.parent?.children.Remove(transform);
            live.Remove(this);
            base.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// A component that can be turned off. Finds its messages by name, as the engine does: Awake
    /// once, when its object is first active, then OnEnable and OnDisable as it turns on and off.
    /// </summary>
    public class Behaviour : Component
    {
        private bool isEnabled = true;
        private bool awoken;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Activate(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (isEnabled && awoken)
                Send(active ? "OnEnable" : "OnDisable");
        }

        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position in the hierarchy; translation only.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// Keeps the world position, as the engine does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
        }

        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }

    /// <summary>
    /// Transform of a UI object, with anchors together at the parent's origin.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = value;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 up => new Vector2(0, 1);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x}, {y})";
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Rect
    {
        public float width, height;
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine($"Error: {message}");
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public RenderTexture targetTexture;
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        public readonly int width, height, depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public void Release()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture value) ? value : null;
    }

    public class Renderer : Component
    {
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetPropertyBlock(MaterialPropertyBlock properties) => textures = new Dictionary<string, Texture>(properties.textures);
        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.textures = new Dictionary<string, Texture>(textures);
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    /// <summary>
    /// The mouse, pressed by the host through PressMouse.
    /// </summary>
    public static class Input
    {
        internal static bool pressed, down;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        /// <summary>
        /// Stand-in only: presses the left button at position during the next frame.
        /// </summary>
        public static void PressMouse(Vector3 position)
        {
            mousePosition = position;
            pressed = true;
        }
    }

    /// <summary>
    /// Stand-in only: the engine's frame loop, run by the host one frame at a time.
    /// </summary>
    public static class Engine
    {
        internal static bool inFrame;
        internal static readonly List<Object> doomed = new List<Object>();
        internal static event Action afterUpdate;

        /// <summary>
        /// Calls Update on every active, enabled behaviour, then the waits of UnityAsync, then
        /// destroys what was asked for during the frame.
        /// </summary>
        public static void RunFrame()
        {
            Input.down = Input.pressed;
            Input.pressed = false;
            inFrame = true;
            foreach (GameObject go in GameObject.live.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component component in go.components.ToArray())
                        if (component is MonoBehaviour behaviour && behaviour.enabled)
                            behaviour.Send("Update");
            afterUpdate?.Invoke();
            inFrame = false;
            foreach (Object obj in doomed)
                obj.Kill();
            doomed.Clear();
            Input.down = false;
        }
    }
}
