// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI), the host the game's scripts run in.
// It keeps what the scripts rely on: object lifetime (a destroyed object equals null), cloning,
// the message lifecycle, transforms and time. It draws, plays and simulates nothing: physics
// messages come from the host. Objects the host builds wake with the scene they are built in, or
// at the next frame. The Engine class at the end is the host's side: prefabs, scenes, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // identity stays by reference, as in Unity
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Alive(a) ? (object)a == b : !Alive(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, default); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, default); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0f) { if (Alive(obj)) Engine.toDestroy[obj] = t; }

        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj)) return;
            // This stub sends no OnDisable or OnDestroy message to the destroyed components,
            // unlike Unity, which sends them before the object goes.
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.Attach(null);
                foreach (GameObject g in go.Tree().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    Engine.objects.Remove(g);
                }
            }
            else if (obj is Component && !(obj is Transform))
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) { ((target as GameObject) ?? ((Component)target).gameObject).keep = true; }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Component
        {
            return Engine.objects.Where(g => g.InScene && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public readonly Transform transform;
        public bool activeSelf { get; internal set; }
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool InScene { get { return transform.parent == null ? this != Engine.assets : transform.parent.gameObject.InScene; } }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }

        public void SetActive(bool value)
        {
            // This stub sends no OnEnable or OnDisable; switching on only wakes components that
            // have not had Awake yet, unlike Unity, which also sends OnEnable or OnDisable on each
            // change.
            activeSelf = value;
            if (value) Engine.Wake(Tree());
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // This stub does not call Awake here: the new component wakes at the next frame or on
            // the next SetActive(true), unlike Unity, which calls Awake at once on an active
            // object.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        /// <summary>
        /// Inactive children are searched too in this stub, unlike Unity, whose
        /// GetComponentInChildren without arguments skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() { return Tree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault(); }

        public void SendMessage(string methodName, object value = null)
        {
            // This stub does nothing when no component has the method, unlike Unity, whose default
            // SendMessage logs an error for a message with no receiver.
            if (activeInHierarchy) components.ToList().ForEach(c => c.Call(methodName, value));
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that matches no object gives null here, and so does a tag that was never
            // defined, unlike Unity, which throws for an undefined tag.
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy && g.InScene);
        }
    }

    public class Component : Object
    {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = Engine.Method(GetType(), methodName);
            if (method != null)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, time = time, repeat = repeatRate });
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            // The world position here is the parent's position plus the local offset, ignoring the
            // parent's rotation and scale, unlike Unity, which applies both.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            // Rotations here add Euler angles, so they agree with Unity only while the parent's
            // rotation is about a single axis or zero.
            get { return parentTransform == null ? localRotation : Quaternion.Euler(parentTransform.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parentTransform == null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.rotation.eulerAngles); }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Attach(newParent);
            position = worldPosition;
            rotation = worldRotation;
        }

        internal void Attach(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == part);
                if (found == null) return null;
            }
            return found;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    /// <summary>Plain Euler angles: nothing in the game composes rotations.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return default(Quaternion); } }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Clamp01(float value) { return Math.Max(0f, Math.Min(1f, value)); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// These prefs live only in memory and are cleared by Engine.Reset, unlike Unity, which
        /// saves PlayerPrefs on the device between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) ? (float)v : defaultValue; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;

        /// <summary>
        /// The fullscreen flag is ignored in this stub, unlike Unity, which switches the display
        /// mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static bool isPlaying = true;

        /// <summary>The scene loads at the end of the frame, as Unity's does.</summary>
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object asset) ? asset : null; }
    }

    /// <summary>A renderer's gizmos: it draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawIcon(Vector3 center, string name) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        bool instanced;

        /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!instanced) sharedMaterial = new Material(sharedMaterial);
                instanced = true;
                return sharedMaterial;
            }
        }
    }

    public class Collider : Component { }
    public class Collision { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<Object, float> toDestroy = new Dictionary<Object, float>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        internal static GameObject assets;

        /// <summary>Forgets every object, scene, prefab, setting and pending call.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.DestroyImmediate);
            toDestroy.Clear();
            invokes.Clear();
            resources.Clear();
            scenes.Clear();
            PlayerPrefs.prefs.Clear();
            pendingScene = null;
            Time.timeScale = 1f;
            Application.loadedLevelName = "";
            Application.isPlaying = true;
            assets = new GameObject("Assets");
            assets.SetActive(false);
            assets.keep = true;
        }

        /// <summary>Keeps the object as a prefab asset, out of the scene; with a path, Resources.Load finds it.</summary>
        public static T Prefab<T>(T prefab, string path = null) where T : Component
        {
            prefab.transform.parent = assets.transform;
            if (path != null) resources[path] = prefab.gameObject;
            return prefab;
        }

        /// <summary>Registers how a scene is built.</summary>
        public static void Scene(string name, Action build) { scenes[name] = build; }

        /// <summary>Runs one frame: Awakes and Starts pending, Update, LateUpdate, Invokes, Destroys, then a scene load.</summary>
        public static void Frame(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Wake(objects.ToList());
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.awake)) { b.started = true; b.Call("Start"); }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) b.Call("Update");
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) b.Call("LateUpdate");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.target == null) invokes.Remove(i);
                if (i.target == null || (i.time -= Time.deltaTime) > 0f) continue;
                if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
                i.target.Call(i.method);
            }
            foreach (Object o in toDestroy.Keys.ToList())
            {
                if ((toDestroy[o] -= Time.deltaTime) > 0f) continue;
                toDestroy.Remove(o);
                Object.DestroyImmediate(o);
            }
            if (pendingScene != null) LoadScene();
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            objects.Where(g => g.transform.parent == null && !g.keep).ToList().ForEach(Object.DestroyImmediate);
            Application.loadedLevelName = name;
            scenes[name]();
            Wake(objects.ToList());
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToList();
        }

        internal static void Wake(IEnumerable<GameObject> gameObjects)
        {
            foreach (Component c in gameObjects.ToList().SelectMany(g => g.components).ToList())
            {
                if (c.awake || c.destroyed || !c.gameObject.activeInHierarchy) continue;
                c.awake = true;
                c.Call("Awake");
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }

        /// <summary>
        /// Clones the whole hierarchy; references into it, in fields, lists, arrays and serializable
        /// objects, point at the clones. The clone's components wake at once.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = (original as GameObject) ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject root = CloneTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
            Wake(root.Tree());
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(source.name) { activeSelf = source.activeSelf, layer = source.layer, tag = source.tag };
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, map).transform.Attach(clone.transform);
            return clone;
        }

        /// <summary>Copies what Unity serializes: public or [SerializeField] fields.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value is Object) return map.TryGetValue(value, out object clone) ? clone : value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (value != null && !(value is string) && !value.GetType().IsValueType && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Button : Component { }
    public class Toggle : Component { public bool isOn = true; }
    public class Image : Component { public float fillAmount = 1f; }
}
