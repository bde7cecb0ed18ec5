// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): not the engine, only the members the
// game's scripts call, plus the host's hooks (Resources.Register, GUILayout.pressedLabel,
// GameObject.SendMessage, Animator.playedState, Debug.isDebugBuild). Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private bool m_destroyed;

        public string name { get; set; }

        /// <summary>
        /// A GameObject is copied with a copy of each of its components.
        /// </summary>
        public static Object Instantiate(Object original) => original.Copy();

        /// <summary>
        /// Destroys at once; from then on the object compares equal to null.
        /// </summary>
        public static void Destroy(Object obj) => obj?.OnDestroy();

        /// <summary>
        /// Does nothing in this stub; Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal virtual Object Copy() => (Object)MemberwiseClone();

        internal virtual void OnDestroy() => m_destroyed = true;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_destroyed;
            bool bNull = b is null || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object obj ? this == obj : other is null && this == null;
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> m_components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only sets the flag, whereas Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A method name that no component has is skipped silently here, while Unity's default
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in m_components.ToArray())
            {
                Call(component, methodName);
            }
        }

        private static void Call(Component component, string methodName)
        {
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(component, null);
        }

        /// <summary>
        /// Calls the component's Awake at once, as Unity does.
        /// </summary>
        private Component Attach(Component component)
        {
            component.gameObject = this;
            m_components.Add(component);
            // Only Awake is called; this stub never calls OnEnable, Start or Update, which Unity
            // calls on active scripts.
            Call(component, "Awake");
            return component;
        }

        internal void Remove(Component component) => m_components.Remove(component);

        /// <summary>
        /// Copies no child objects, and the component copies are shallow, sharing array fields with
        /// the original. Unity's Instantiate clones the whole hierarchy and gives the clone its own
        /// arrays.
        /// </summary>
        internal override Object Copy()
        {
            GameObject copy = new GameObject(name) { layer = layer, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in m_components.Where(c => c != transform))
            {
                copy.Attach((Component)component.Copy());
            }
            return copy;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            transform.SetParent(null, false);
            foreach (Transform child in transform.Cast<Transform>().ToArray())
            {
                child.gameObject.OnDestroy();
            }
            foreach (Component component in m_components.ToArray())
            {
                component.OnDestroy();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void OnDestroy()
        {
            base.OnDestroy();
            gameObject.Remove(this);
        }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// worldPositionStays is ignored and localPosition never changes. Unity, given true,
        /// adjusts the local position so that the world position stays the same.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            m_parent?.m_children.Remove(this);
            m_parent = parent;
            parent?.m_children.Add(this);
        }

        public IEnumerator GetEnumerator() => m_children.GetEnumerator();
    }

    public class RectTransform : Transform { }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f;
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        public static int Range(int min, int max) => s_random.Next(min, max);
    }

    public static class Debug
    {
        /// <summary>
        /// Set by the host: true in the editor and development builds.
        /// </summary>
        public static bool isDebugBuild;
        public static void Log(object message) => Console.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public class Animator : Component
    {
        public int playedState { get; private set; }

        public static int StringToHash(string name) => name.GetHashCode();
        public void Play(int stateNameHash) => playedState = stateNameHash;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public bool flipX { get; set; }
        public int sortingOrder { get; set; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class ScriptableObject : Object { }

    /// <summary>
    /// A sound device: it prints the clip's name.
    /// </summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[Sound] " + clip.name);
    }

    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The label the host presses for the OnGUI pass it runs.
        /// </summary>
        public static string pressedLabel;

        public static bool Button(string text) => text == pressedLabel;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> s_values = new Dictionary<string, int>();

        public static void SetInt(string key, int value) => s_values[key] = value;
        public static int GetInt(string key) => s_values.TryGetValue(key, out int value) ? value : 0;

        /// <summary>
        /// Writes the values to PlayerPrefs.txt in the working folder.
        /// </summary>
        public static void Save() => File.WriteAllLines("PlayerPrefs.txt", s_values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        /// <summary>
        /// Host hook: puts an asset, such as a prefab, under a path.
        /// </summary>
        public static void Register(string path, Object asset) => s_assets[path] = asset;

        public static Object Load(string path) => Load<GameObject>(path);

        /// <summary>
        /// The asset put under the path; else a TextAsset from Resources/path.txt beside the program
        /// (null if none); else a blank placeholder named after the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            if (s_assets.TryGetValue(path, out Object asset))
            {
                return (T)asset;
            }
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
            }
            // A missing asset gives a new blank one here, where Unity's Resources.Load returns
            // null.
            return new T { name = path };
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
    }
}
