// Stand-in for the Unity engine, so that the game's scripts build and run here: objects, components,
// their lifecycle (Awake, OnEnable, Start, Update, coroutines, OnDisable, OnApplicationQuit) and
// scene loads. It holds only what the game, its example and its tests call; it is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y) => IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var copy = source.Clone();
            copy.transform.SetParent(parent);
            if (!Host.building)
                copy.Wake();
            return original is GameObject ? (T)(object)copy : (T)(object)copy.components[source.components.IndexOf((Component)(object)original)];
        }

        /// <summary>Ends a GameObject and its children at once, calling OnDisable on its enabled behaviours.</summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.Kill();
        }

        /// <summary>
        /// Here any object is kept with its children, even one that has a parent, whereas Unity
        /// keeps only root objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).keep = true;

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type) =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool _active = true;

        public string tag = "Untagged";

        /// <summary>A RectTransform among the types makes the object's transform one, as for UI objects.</summary>
        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            var root = (Component)Activator.CreateInstance(types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            root.gameObject = this;
            components.Add(root);
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!Host.building)
                Host.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Matches a plain name only; Unity's Find also takes a path written with '/'.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == _active)
                return;
            var tree = Tree().ToList();
            var before = tree.Select(g => g.activeInHierarchy).ToList();
            _active = value;
            for (int i = 0; i < tree.Count; i++)
                if (tree[i].activeInHierarchy != before[i])
                    foreach (var c in tree[i].components.ToList())
                        if (c is Behaviour { enabled: true })
                            Host.Notify(c, value);
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

        internal bool Kept => keep || transform.parent != null && transform.parent.gameObject.Kept;

        internal void Wake()
        {
            foreach (var c in Tree().SelectMany(g => g.components).ToList())
                Host.Wake(c);
        }

        internal GameObject Clone()
        {
            var copy = new GameObject(name + "(Clone)", transform.GetType()) { tag = tag, _active = _active };
            copy.transform.position = transform.position;
            // Components are copied shallowly, so a copied field still points at the original's
            // objects, whereas Unity's Instantiate remaps references inside the copied hierarchy
            // to the copy.
            foreach (var c in components.Skip(1))
                copy.components.Add(c.CopyTo(copy));
            foreach (var child in transform.children)
                child.gameObject.Clone().transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Destroy reaches this only for a GameObject, so destroying a component does nothing here,
        /// whereas Unity removes it. The object ends at once with OnDisable but no OnDestroy; Unity
        /// defers destruction to the frame's end and calls OnDestroy.
        /// </summary>
        internal void Kill()
        {
            if (destroyed)
                return;
            foreach (var child in transform.children.ToList())
                child.gameObject.Kill();
            bool on = activeInHierarchy;
            foreach (var c in components)
            {
                if (on && c is Behaviour { enabled: true })
                    Host.Notify(c, false);
                c.destroyed = true;
            }
            destroyed = true;
            transform.SetParent(null);
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Moving an object under another parent can change its activeInHierarchy, but here it
        /// calls no OnEnable or OnDisable, whereas Unity sends them.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (gameObject.activeInHierarchy)
                    Host.Notify(this, value);
            }
        }
    }

    public sealed class Coroutine { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Host.Step(new Host.Routine { owner = this, body = routine });
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(r => r.body == routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// The engine's part, for a host program and tests: frames, scene building, serialized fields, input.
    /// </summary>
    public static class Host
    {
        internal sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal int frame;
            internal double until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int pendingScene = -1;

        /// <summary>Builds the objects of a scene index; the host sets it.</summary>
        public static Action<int> BuildScene;

        public static void PressKey(KeyCode key) => Input.keys.Add(key);
        public static void PressMouse(int button) => Input.buttons.Add(button);

        /// <summary>Fills a field as Unity fills a [SerializeField] from a scene; a sequence fills a list or array.</summary>
        public static void Set(object target, string field, object value)
        {
            var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(target.GetType().Name, field);
            if (value is IEnumerable items && !(value is string) && !f.FieldType.IsInstanceOfType(value))
            {
                var element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                var list = items.Cast<object>().ToList();
                var array = Array.CreateInstance(element, list.Count);
                for (int i = 0; i < list.Count; i++)
                    array.SetValue(list[i], i);
                value = f.FieldType.IsArray ? array : Activator.CreateInstance(f.FieldType, array);
            }
            f.SetValue(target, value);
        }

        /// <summary>Runs one frame of the given seconds: Start, Update, coroutines, then a pending scene load.</summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            var behaviours = Behaviours();
            foreach (var b in behaviours.Where(b => !b.started))
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in behaviours)
                if (b.started && Runs(b))
                    Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                // Here a routine stops only when its owner is destroyed, whereas Unity also stops
                // a behaviour's coroutines when its GameObject is deactivated.
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (routines.Contains(r) && r.frame < Time.frameCount && Time.scaled >= r.until)
                    Step(r);
            }
            Input.keys.Clear();
            Input.buttons.Clear();
            if (pendingScene >= 0)
                LoadPending();
        }

        /// <summary>Ends every object and routine and points the saved data at a folder, as a new start.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var g in objects.ToList())
                g.Kill();
            routines.Clear();
            pendingScene = -1;
            Time.timeScale = 1;
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Forget();
        }

        static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Runs(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void LoadPending()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (var g in objects.ToList())
                if (!g.destroyed && !g.Kept)
                    g.Kill();
            building = true;
            try
            {
                BuildScene?.Invoke(index);
            }
            finally
            {
                building = false;
            }
            // Every component is woken here, including those on inactive objects, whereas Unity
            // calls Awake on an inactive object only when it first becomes active.
            foreach (var g in objects.ToList())
                foreach (var c in g.components.ToList())
                    Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed)
                return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour { enabled: true } && c.gameObject.activeInHierarchy)
                Call(c, "OnEnable");
        }

        internal static void Notify(Component c, bool enabled)
        {
            if (c.awoken)
                Call(c, enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Call(Component c, string method)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            routines.Remove(r);
            if (!more)
                return;
            routines.Add(r);
            r.frame = Time.frameCount;
            r.until = r.body.Current is WaitForSeconds wait ? Time.scaled + wait.seconds : 0;
        }

        internal static void Quit()
        {
            foreach (var c in Behaviours())
                if (c.awoken && !c.destroyed)
                    Call(c, "OnApplicationQuit");
        }
    }
}
