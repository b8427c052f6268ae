// Stand-in for the Unity engine's core scripting API: only the members that the game's scripts
// and the host in example/ call. Engine runs what the Unity player would: scenes, the lifecycle
// messages, frames, time and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null reference is false here; in Unity a destroyed object is false as well.
        /// </summary>
        public static implicit operator bool(Object obj) => obj != null;

        /// <summary>
        /// Copies the original's GameObject with its children and components, re-points the copies'
        /// references into the copy, places it under parent and wakes it.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original as GameObject ?? ((Component)(Object)original).gameObject, map);
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(Engine.Fields))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object mapped))
                            field.SetValue(component, mapped);
                    }
                }
            }
            copy.transform.SetParent(parent);
            Engine.Wake(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.GetComponents<Component>().Where(c => !(c is Transform)))
                map[component] = copy.Attach(component.Copy());
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return Engine.Components(Engine.Roots)
                .Where(c => includeInactive || c.gameObject.activeInHierarchy)
                .OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Keeps the object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // Accepts only a GameObject here, and a component fails the cast; Unity also accepts a
            // component and keeps its GameObject.
            Engine.SceneRoots.Remove((GameObject)target);
            Engine.KeptRoots.Add((GameObject)target);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Copies every field, whereas Unity's Instantiate copies only serialized fields and leaves
        /// the rest at their defaults.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 eulerAngles;

        /// <summary>
        /// A null parent throws here, whereas Unity makes the object a root again.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent._children.Remove(this);
            else
                Engine.SceneRoots.Remove(gameObject);
            parent = newParent;
            newParent._children.Add(this);
        }

        /// <summary>
        /// Adds the angles in degrees to each axis.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;

        /// <summary>
        /// Angles add without wrapping, so 270 plus 180 reads 450, whereas Unity reports
        /// eulerAngles within 0 to 360.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.SceneRoots.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        /// <summary>
        /// Deactivating disables the awake behaviours that were running; activating wakes them.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            if (value)
            {
                activeSelf = true;
                Engine.Wake(this);
                return;
            }
            List<Behaviour> running = Engine.Behaviours(this).Where(b => b.awake && b.isActiveAndEnabled).ToList();
            activeSelf = false;
            running.ForEach(b => b.Call("OnDisable"));
        }

        /// <summary>
        /// Calls the named method on each component of this object that has one.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // With no receiver this does nothing, whereas Unity by default logs an error.
            foreach (Component component in _components.ToList())
                component.GetType().GetMethod(methodName, Engine.Methods)?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, new[] { value }, null);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
        internal bool awake;
        internal bool started;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;

        internal void Call(string message)
        {
            GetType().GetMethod(message, Engine.Methods, null, Type.EmptyTypes, null)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal override Component Copy()
        {
            var copy = (Behaviour)base.Copy();
            copy.awake = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            // Runs until it ends, is stopped or a scene loads, even if its object is deactivated,
            // whereas Unity stops it on deactivation.
            Engine.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.Coroutines.Remove(routine);
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Collider : Component
    {
    }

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

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator _routine;
        private int _resumeFrame;
        private float _resumeTime;

        internal Coroutine(IEnumerator routine) => _routine = routine;

        internal bool Due => Time.frameCount >= _resumeFrame && Time.time >= _resumeTime;

        /// <summary>
        /// Runs to the next yield: null resumes next frame, WaitForSeconds after that much scaled time.
        /// </summary>
        internal void Step()
        {
            if (!_routine.MoveNext())
            {
                Engine.Coroutines.Remove(this);
                return;
            }
            // Any yield other than WaitForSeconds resumes next frame, so a yielded nested
            // coroutine is not waited for as it is in Unity.
            _resumeFrame = Time.frameCount + 1;
            _resumeTime = _routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Set by Engine.Frame to a fixed 1/60 s times timeScale, whereas Unity's follows the real
        /// frame time.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting here; Unity's player also closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Reset() => quitting = null;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    /// <summary>
    /// What the Unity player does between the scripts: loads scenes, sends the lifecycle messages
    /// and runs fixed frames of 1/60 s.
    /// </summary>
    public static class Engine
    {
        public const float Step = 1f / 60f;
        internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal const BindingFlags Fields = Methods | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The host's builder of each scene's objects, by scene name.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> SceneRoots = new List<GameObject>();
        internal static readonly List<GameObject> KeptRoots = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static string PendingScene;
        private static bool _loading;

        public static string SceneName { get; private set; }

        public static IEnumerable<GameObject> Roots => KeptRoots.Concat(SceneRoots).ToList();

        /// <summary>
        /// Forgets every scene, object and clock, as a fresh start of the player.
        /// </summary>
        public static void Reset()
        {
            Scenes.Clear();
            SceneRoots.Clear();
            KeptRoots.Clear();
            Coroutines.Clear();
            InputSystem.InputActionMap.Enabled.Clear();
            Application.Reset();
            PendingScene = SceneName = null;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Behaviour> running = Components(Roots).OfType<Behaviour>().Where(b => b.awake && b.isActiveAndEnabled).ToList();
            foreach (Behaviour behaviour in running.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (Behaviour behaviour in running.Where(b => b.isActiveAndEnabled))
                behaviour.Call("Update");
            foreach (Coroutine coroutine in Coroutines.ToList())
            {
                if (Coroutines.Contains(coroutine) && coroutine.Due)
                    coroutine.Step();
            }
            if (PendingScene != null)
                Load();
        }

        private static void Load()
        {
            List<Behaviour> old = Components(SceneRoots).OfType<Behaviour>().Where(b => b.awake).ToList();
            old.Where(b => b.isActiveAndEnabled).ToList().ForEach(b => b.Call("OnDisable"));
            old.ForEach(b => b.Call("OnDestroy"));
            SceneRoots.Clear();
            Coroutines.Clear();
            SceneName = PendingScene;
            PendingScene = null;
            _loading = true;
            Scenes[SceneName]();
            _loading = false;
            Object.FindObjectOfType<Zenject.SceneContext>(true)?.Run();
            SceneRoots.ToList().ForEach(Wake);
        }

        internal static IEnumerable<Component> Components(IEnumerable<GameObject> roots)
        {
            foreach (GameObject root in roots)
            {
                foreach (Component component in root.GetComponents<Component>())
                    yield return component;
                foreach (Component component in Components(root.transform.Cast<Transform>().Select(t => t.gameObject)))
                    yield return component;
            }
        }

        internal static List<Behaviour> Behaviours(GameObject root) => Components(new[] { root }).OfType<Behaviour>().ToList();

        /// <summary>
        /// Sends Awake (once) and OnEnable to each behaviour under root that is now active.
        /// </summary>
        internal static void Wake(GameObject root)
        {
            if (_loading)
                return;
            foreach (Behaviour behaviour in Behaviours(root).Where(b => b.gameObject.activeInHierarchy))
            {
                if (!behaviour.awake)
                {
                    behaviour.awake = true;
                    behaviour.Call("Awake");
                }
                if (behaviour.isActiveAndEnabled)
                    behaviour.Call("OnEnable");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            // Throws here, whereas Unity logs an error and loads nothing.
            if (!Engine.Scenes.ContainsKey(sceneName))
                throw new ArgumentException($"Scene '{sceneName}' is not in the build");
            Engine.PendingScene = sceneName;
        }
    }
}
