// Stand-in for the UnityEngine runtime: objects, components, transforms, the frame loop (Awake,
// OnEnable, Start, Update, LateUpdate, coroutines, Invoke, delayed Destroy), time, keys,
// PlayerPrefs, Resources and scene loads. No rendering and no physics solver: a Rigidbody only
// moves by its velocity, and Physics.Raycast hits flat ground at y = 0.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal bool destroyed;
        public virtual string name { get { return ownName; } set { ownName = value; } }

        /// <summary>
        /// Only this conversion sees destruction: the stub defines no == operator, so a destroyed
        /// object still compares unequal to null, whereas Unity's == treats it as null.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Each Job is stamped with the next frame, so a Destroy asked for in frame N runs no
            // sooner than the end of frame N+1 and the object stays alive a frame longer than in
            // Unity, which destroys it after the current Update loop.
            Engine.destroys.Add(new Engine.Job(null, Time.time + t, () => Engine.Remove(obj)));
        }

        /// <summary>
        /// Returns the loaded prefab object itself rather than a copy, and a later call on it
        /// builds a fresh one from its Resources path, whereas Unity always returns a new clone and
        /// leaves the original as it was.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject prefab = (GameObject)original;
            if (prefab.pending == null)
            {
                prefab = (GameObject)Resources.Load(prefab.source);
            }
            Engine.Wake(prefab.pending);
            prefab.pending = null;
            return prefab;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// The components of type T on the active objects of the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(g => g.live && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }

        /// <summary>
        /// Takes only a GameObject, whereas Unity also accepts a component and keeps its
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live, kept;
        internal List<GameObject> pending;
        internal string source;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            live = Engine.building == 0;
        }

        public static GameObject Find(string name)
        {
            // Matches the exact name only, so a path with slashes finds nothing here, while
            // Unity's Find follows it through the hierarchy.
            return Engine.objects.FirstOrDefault(g => g.live && g.activeInHierarchy && g.name == name);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (live && was != activeInHierarchy)
            {
                Engine.Toggle(this, value);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Searches inactive children too, whereas Unity's default returns only components on
        /// active GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (live && activeInHierarchy)
            {
                Engine.Enable(c, true);
            }
            return c;
        }

        /// <summary>
        /// A message that no component handles is dropped silently, whereas Unity's default
        /// SendMessage logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.Send(c, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's
        /// enabled property, though the frame loop still skips behaviours that are disabled.
        /// </summary>
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.jobs.Add(new Engine.Job(this, Time.time + time, () => Engine.Send(this, methodName)));
        }

        /// <summary>
        /// Returns no Coroutine handle, and the routine keeps running while its object is inactive,
        /// stopping only when the owner is destroyed, whereas Unity stops coroutines when their
        /// GameObject is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string childName) { return children.Find(c => c.name == childName); }

        /// <summary>
        /// Keeps the world position and rotation but leaves localScale unchanged, whereas Unity's
        /// SetParent also adjusts the scale to keep the world scale.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public Vector3 position
        {
            // Scale plays no part in these conversions or in InverseTransformPoint, whereas Unity
            // applies the parent's scale to child positions.
            get { return parent == null ? localPosition : parent.rotation * localPosition + parent.position; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class Collider : Component { }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string stateName { get; private set; }
        /// <summary>
        /// Only the state name is recorded: no clip plays, and the layer, normalized time and
        /// transition duration are ignored.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { this.stateName = stateName; }
        public void CrossFade(string stateName, float transitionDuration) { this.stateName = stateName; }
    }

    public enum RigidbodyConstraints { None, FreezePosition }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        void Update()
        {
            if (!isKinematic && constraints != RigidbodyConstraints.FreezePosition)
            {
                transform.position += velocity * Time.deltaTime;
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            float distance = -origin.y / direction.y;
            hit = new RaycastHit { point = origin + direction * distance };
            return distance >= 0;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { C, V }

    public static class Input
    {
        internal static List<KeyCode> down = new List<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("vibrate"); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble never reaches 1, so max is never returned here, while Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
    }

    public static class Resources
    {
        /// <summary>
        /// A prefab from the host's builder (a fresh object, not yet in the scene), else the text
        /// file Resources/path.csv or .txt beside the program, else a blank placeholder.
        /// </summary>
        public static Object Load(string path)
        {
            Func<GameObject> build;
            if (!Engine.Prefabs.TryGetValue(path, out build))
            {
                foreach (string file in new[] { ".csv", ".txt" }.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)))
                {
                    if (File.Exists(file))
                    {
                        return new TextAsset { name = path, text = File.ReadAllText(file) };
                    }
                }
                build = () => new GameObject(path);
            }
            GameObject prefab = null;
            List<GameObject> made = Engine.Build(() => prefab = build());
            prefab.pending = made;
            prefab.source = path;
            return prefab;
        }

        /// <summary>
        /// Does nothing and returns nothing, whereas Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        public static T[] FindObjectsOfTypeAll<T>()
        {
            return Engine.objects.SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>
        /// Host side: keeps the values in this file, one "key=value" a line, written on each change.
        /// </summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
                {
                    values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(values[key]) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? values[key] : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        static void Set(string key, string value)
        {
            values[key] = value;
            if (file != null)
            {
                // Rewrites the whole file on every change, whereas Unity keeps changes in memory
                // until Save or quit.
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    /// <summary>
    /// Host side, not Unity API: the scene and prefab builders the host registers, and the frame loop.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Job> jobs = new List<Job>();
        internal static readonly List<Job> destroys = new List<Job>();
        static readonly List<KeyCode> pressed = new List<KeyCode>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        internal static int building, frame;
        internal static string pendingScene;

        internal class Job
        {
            public MonoBehaviour owner;
            public float at;
            public int frame = Engine.frame + 1;
            public Action act;
            public Job(MonoBehaviour owner, float at, Action act) { this.owner = owner; this.at = at; this.act = act; }
        }

        /// <summary>
        /// Drops every object, timer and key, and sets the time scale back to 1.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                Remove(g);
            }
            jobs.Clear();
            destroys.Clear();
            pressed.Clear();
            pendingScene = null;
            Time.timeScale = 1;
        }

        public static void Press(KeyCode key) { pressed.Add(key); }

        /// <summary>
        /// Starts a scene: every object not kept by DontDestroyOnLoad goes, then its builder runs.
        /// </summary>
        public static void LoadScene(string name)
        {
            Action build = Scenes[name];
            foreach (GameObject g in objects.ToArray().Where(g => !Kept(g)))
            {
                Remove(g);
            }
            Application.loadedLevelName = name;
            Debug.Log("scene: " + name);
            Wake(Build(build));
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            Input.down = new List<KeyCode>(pressed);
            pressed.Clear();
            Each(c => { if (c is Behaviour b && !b.started) { b.started = true; Send(c, "Start"); } });
            Each(c => { if (!(c is Behaviour b) || b.started) Send(c, "Update"); });
            RunDue(jobs);
            Each(c => Send(c, "LateUpdate"));
            RunDue(destroys);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        static void RunDue(List<Job> list)
        {
            foreach (Job job in list.ToArray().Where(j => j.frame <= frame && j.at <= Time.time))
            {
                list.Remove(job);
                if (job.owner == null || job.owner)
                {
                    job.act();
                }
            }
        }

        static void Each(Action<Component> act)
        {
            foreach (GameObject g in objects.ToArray().Where(g => g.live))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c && g.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                    {
                        act(c);
                    }
                }
            }
        }

        static bool Kept(GameObject g)
        {
            return g.kept || (g.transform.parent != null && Kept(g.transform.parent.gameObject));
        }

        internal static List<GameObject> Build(Action build)
        {
            int first = objects.Count;
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            return objects.GetRange(first, objects.Count - first);
        }

        /// <summary>
        /// Brings built objects into the scene: Awake and OnEnable for those that are active.
        /// </summary>
        internal static void Wake(List<GameObject> made)
        {
            made.ForEach(g => g.live = true);
            foreach (GameObject g in made.Where(g => g.activeInHierarchy))
            {
                g.components.ToList().ForEach(c => Enable(c, true));
            }
        }

        internal static void Toggle(GameObject g, bool on)
        {
            g.components.ToList().ForEach(c => Enable(c, on));
            foreach (Transform child in g.transform.children.ToArray().Where(t => t.gameObject.activeSelf))
            {
                Toggle(child.gameObject, on);
            }
        }

        internal static void Enable(Component c, bool on)
        {
            if (c is Behaviour b)
            {
                if (on && !b.awoken)
                {
                    b.awoken = true;
                    Send(c, "Awake");
                }
                if (b.awoken && b.enabled)
                {
                    Send(c, on ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)obj;
            objects.Remove(g);
            g.components.ForEach(part => part.destroyed = true);
            foreach (Transform child in g.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            g.transform.parent?.children.Remove(g.transform);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                jobs.Add(new Job(owner, Time.time + (wait == null ? 0 : wait.seconds), () => Step(owner, routine)));
            }
        }

        /// <summary>
        /// Calls the named method, of any visibility, with the value when it takes one.
        /// </summary>
        internal static void Send(Component target, string methodName, object value = null)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + methodName;
            MethodInfo[] found;
            if (!methods.TryGetValue(key, out found))
            {
                List<MethodInfo> all = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == methodName && m.GetParameters().Length < 2));
                }
                methods[key] = found = all.ToArray();
            }
            MethodInfo method = found.OrderBy(m => m.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
            if (method != null)
            {
                // An exception from the called method is not wrapped and escapes, breaking off the
                // rest of the frame, whereas Unity logs it and carries on with the other
                // callbacks.
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
        }
    }
}
