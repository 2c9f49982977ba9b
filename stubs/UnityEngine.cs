// Stand-in for the Unity engine: the members of UnityEngine that the game's scripts use, with
// Unity's lifecycle (Awake, OnEnable/OnDisable, Start, Update, OnGUI, coroutines), and Engine,
// the part the host drives: it activates objects, runs the frames and logs what a script throws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Tests only for null here; in Unity a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Gives the bare name, so a sprite prints as its name alone; Unity's ToString adds the
        /// type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>
        /// Clones the original's whole object under parent; the clone's references to parts of the
        /// original point at the clone's own parts.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Component
        {
            var map = new Dictionary<object, object>();
            var clone = Clone(original.gameObject, map);
            foreach (var copy in map.Values.OfType<Component>())
            {
                for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        if (value != null && map.TryGetValue(value, out var mapped)) field.SetValue(copy, mapped);
                    }
                }
            }
            clone.transform.parent = parent;
            if (clone.activeInHierarchy) Engine.Activate(clone, true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.activeSelf);
            map[source] = copy;
            foreach (var component in source.components)
            {
                // MemberwiseClone copies fields shallowly, so an array or list field is shared by
                // the clone and the original, and references inside it keep pointing at the
                // original. Unity gives the clone its own copies of serialized arrays and lists.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is Transform transform)
                {
                    transform.children = new List<Transform>();
                    transform.parentTransform = null;
                    copy.transform = transform;
                }
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = behaviour.live = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children) Clone(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        bool active;

        /// <summary>
        /// Every object made this way gets a RectTransform; in Unity, new GameObject(name) gets a
        /// plain Transform.
        /// </summary>
        public GameObject(string name) : this(name, true) { transform = AddComponent<RectTransform>(); }

        internal GameObject(string name, bool active) { this.name = name; this.active = active; }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activate(this, value);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Adds the component without calling Awake or OnEnable, even on an active object, where
        /// Unity calls them at once. Here they come only when Activate reaches the object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }

        public static void print(object message) { Console.WriteLine(message); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>Kept as Euler angles: nothing here turns a point.</summary>
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Changing the parent keeps localPosition and calls no OnEnable or OnDisable.
                // Unity keeps the world position and makes those calls when activeInHierarchy
                // changes.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parent.position, scale = parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    /// <summary>Holds the Euler angles it was made from.</summary>
    public struct Quaternion
    {
        public float x, y, z;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { x = x, y = y, z = z }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    /// <summary>Prints what it plays instead of playing it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Stays true until Stop, since nothing here ends a clip; in Unity it turns false once a
        /// clip that does not loop has finished.
        /// </summary>
        public bool isPlaying;

        public void Play() { isPlaying = true; Log("play " + clip); }

        public void Stop()
        {
            if (isPlaying) Log("stop " + clip);
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip) { Log("play " + clip); }

        static void Log(string what) { Console.WriteLine("[audio] " + what + (AudioListener.volume == 0 ? " (muted)" : "")); }
    }

    public enum KeyCode { A }

    /// <summary>The host moves the pointer; a press or release shows in the frame that follows.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, down, up;

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        /// <summary>The host has no keyboard.</summary>
        public static bool GetKeyDown(KeyCode key) { return false; }

        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            down |= pressed && !held;
            up |= held && !pressed;
            held = pressed;
        }

        internal static void EndFrame() { down = up = false; }
    }

    /// <summary>Screen points and world points are the same here.</summary>
    public class Camera : Behaviour
    {
        public static Camera main = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Time
    {
        public static float time;
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }

    public class ScriptableObject : Object { }

    public class GUIStyle { }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle button = new GUIStyle();
    }

    /// <summary>Draws nothing: the host names the button clicked and the text typed for the next frame.</summary>
    public static class GUI
    {
        public static string clicked, typed;

        public static bool Button(Rect position, string text, GUIStyle style = null)
        {
            if (clicked != text) return false;
            clicked = null;
            return true;
        }

        public static void Label(Rect position, string text) { }

        public static string TextField(Rect position, string text) { return typed ?? text; }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored: Unity adds the required component when the script is added, while
        /// this stub adds nothing.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Drops the last scene's objects, coroutines and tweens before a new scene is built.</summary>
        public static void Reset()
        {
            behaviours.Clear();
            routines.Clear();
            Time.time = 0;
            DG.Tweening.DOTween.KillAll();
        }

        /// <summary>Runs a script's code as the engine does: what it throws is logged and the run goes on.</summary>
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }

        internal static void Activate(GameObject gameObject, bool on)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !gameObject.activeInHierarchy) return;
                if (on && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviours.Add(behaviour);
                    Call(behaviour, "Awake");
                }
                if (on && behaviour.enabled && !behaviour.live)
                {
                    behaviour.live = true;
                    Call(behaviour, "OnEnable");
                }
                if (!on && behaviour.live)
                {
                    behaviour.live = false;
                    Call(behaviour, "OnDisable");
                }
            }
            foreach (var child in gameObject.transform.children.ToList())
            {
                if (!on || child.gameObject.activeInHierarchy) Activate(child.gameObject, on);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine)) routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            bool more = false;
            Run(() => more = routine.body.MoveNext());
            routine.resumeAt = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            return more;
        }

        /// <summary>One frame: Start before a behaviour's first Update, then coroutines, tweens and OnGUI.</summary>
        public static void Frame(float deltaTime)
        {
            Time.time += deltaTime;
            foreach (var behaviour in Running())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
                Call(behaviour, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (!routine.owner.gameObject.activeInHierarchy || Time.time >= routine.resumeAt && !Step(routine)) routines.Remove(routine);
            }
            DG.Tweening.DOTween.Update(deltaTime);
            // OnGUI runs once a frame here; Unity calls it once for each GUI event, at least a
            // layout and a repaint every frame.
            foreach (var behaviour in Running()) Call(behaviour, "OnGUI");
            GUI.clicked = GUI.typed = null;
            Input.EndFrame();
        }

        static List<MonoBehaviour> Running() { return behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList(); }

        static void Call(MonoBehaviour behaviour, string method)
        {
            var key = (behaviour.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            if (info != null) Run(() => info.Invoke(behaviour, null));
        }
    }
}
