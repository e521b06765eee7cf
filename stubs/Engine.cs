// Stand-in for the Unity engine's core (UnityEngine): objects and components, the frame loop with
// Start, Update, OnDisable, coroutines and Invoke, scene reload, time, input, PlayerPrefs,
// Resources and JsonUtility. Only what the game's scripts and the console host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    /// <summary>
    /// A scene object: a transform, a tag, a layer and its components.
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// The first object active in the hierarchy with that tag, else null.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.Find(g => g.tag == tag && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default(T);
        }

        /// <summary>
        /// Hiding an object calls OnDisable on the behaviours of it and its active children and
        /// ends their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            if (!value && activeInHierarchy)
                Disable(this);
            active = value;
        }

        static void Disable(GameObject gameObject)
        {
            if (!gameObject.active)
                return;
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Engine.routines.RemoveAll(r => r.owner == behaviour);
                    behaviour.Call("OnDisable");
                }
            }
            foreach (Transform child in gameObject.transform.children)
                Disable(child.gameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// A script: the frame loop calls its Start, Update and OnDisable by name, as Unity does.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Routine running = new Routine { owner = this, body = routine };
            Engine.routines.Add(running);
            running.Advance();
        }

        /// <summary>
        /// Calls the named method of this script once the delay in seconds has passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invocations.Add(new Invocation { owner = this, method = methodName, due = Time.time + time });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (info != null)
                info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Turns by angle degrees about an axis in local space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal float wake;

        /// <summary>
        /// Runs to the next yield: WaitForSeconds resumes once that time has passed, anything else
        /// on the next frame.
        /// </summary>
        internal void Advance()
        {
            if (!body.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            WaitForSeconds wait = body.Current as WaitForSeconds;
            wake = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2f);
        }
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float due;
    }

    /// <summary>
    /// The frame loop that the host drives: Start before the first Update of each active script,
    /// Update in creation order, then due coroutines and invokes, then a pending scene reload.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        internal static bool reloadPending;
        static int frameCount;

        public static void Step()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    behaviour.Call("Update");
            float now = Time.time + 0.0001f;
            foreach (Routine routine in routines.ToArray())
                if (routine.wake <= now && routines.Contains(routine))
                    routine.Advance();
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (invocation.due <= now && invocations.Remove(invocation))
                    invocation.owner.Call(invocation.method);
            }
            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            if (reloadPending)
                SceneManager.LoadScene();
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
    }

    /// <summary>
    /// The pointer: the host sets its position and the frames in which button 0 goes down or up.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool buttonDown;
        public static bool buttonUp;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && buttonUp;
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int loadedLevel { get { return 0; } }

        /// <summary>
        /// Reloads the scene at the end of this frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.reloadPending = true;
        }

        public static void LoadLevelAsync(int index)
        {
            Engine.reloadPending = true;
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The device: there is no motor here, so a vibration is a line in the log.
    /// </summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    /// <summary>
    /// Saved settings, kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>
    /// Reads Resources/NAME.json from the program's output folder; null when there is none.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }

    /// <summary>
    /// Public fields to and from JSON, handed on to System.Text.Json.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The host's scene builder, run again on every reload.
        /// </summary>
        public static Action sceneBuilder;

        /// <summary>
        /// Drops every object, coroutine and invoke and builds the scene anew; PlayerPrefs and time
        /// go on.
        /// </summary>
        public static void LoadScene()
        {
            GameObject.all.Clear();
            Engine.behaviours.Clear();
            Engine.routines.Clear();
            Engine.invocations.Clear();
            Engine.reloadPending = false;
            sceneBuilder();
        }
    }
}
