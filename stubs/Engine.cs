// Stand-in for the Unity engine: objects, components, the message calls (Awake, OnEnable, Start,
// Update, OnDisable, OnDestroy), coroutines, Invoke, Instantiate and Destroy, and the frame loop
// that the host drives with Engine.RunFrame. No rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool destroyed;

        /// <summary>A component's name is its object's.</summary>
        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o is null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>A copy of the object, its children and its components with their field values;
        /// references inside the copied tree point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CloneTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c) Component.CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy) copy.Activate();
            return (T)map[original];
        }

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Engine.pendingDestroys.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool m_Active = true;
        public string tag = "Untagged";
        public RectTransform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform, whereas Unity gives a plain Transform to objects
            // created this way.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)AddComponent(typeof(T));
            if (activeInHierarchy && c is Behaviour b) b.Wake();
            return c;
        }

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (!c.destroyed && c is T t) found.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components) if (!c.destroyed && c is T x) found.Add(x);
            }
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was && !activeInHierarchy) Deactivate();
            else if (!was && activeInHierarchy) Activate();
        }

        /// <summary>Awake (once) and OnEnable for this object and its active children.</summary>
        internal void Activate()
        {
            foreach (var c in components.ToArray()) if (c is Behaviour b && !b.destroyed) b.Wake();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var c in components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                {
                    if (b.enabled) b.Disabled();
                    Engine.coroutines.RemoveAll(r => ReferenceEquals(r.owner, b));
                }
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        public static GameObject FindWithTag(string tag)
        {
            // Any tag string is accepted, and a tag that is not defined gives null here, unlike
            // Unity, which throws.
            return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, m_Active = source.m_Active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public RectTransform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObject.GetComponentsInParent<T>(includeInactive); }

        /// <summary>Copies what the engine saves with an object: public fields and [SerializeField] ones.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Other values, lists and plain class objects included, are shared by reference with
            // the original, whereas Unity's serialization gives the copy its own lists and
            // serializable objects.
            return value;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform m_Parent;
        /// <summary>
        /// A plain world value: moving a parent does not move its children, unlike Unity, where
        /// position follows the parent chain.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }

        /// <summary>
        /// worldPositionStays is ignored; with no local position there is nothing to recompute when
        /// the parent changes.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            if (!(m_Parent is null)) m_Parent.children.Remove(this);
            m_Parent = newParent;
            if (!(newParent is null)) newParent.children.Add(this);
            if (was && !gameObject.activeInHierarchy) gameObject.Deactivate();
            else if (!was && gameObject.activeInHierarchy) gameObject.Activate();
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) Engine.Send(this, "OnEnable"); else Engine.Send(this, "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (m_Enabled && !destroyed && gameObject.activeInHierarchy) Engine.Send(this, "OnEnable");
        }

        internal void Disabled() { Engine.Send(this, "OnDisable"); }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                co.done = true;
                return co;
            }
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.PendingInvoke { owner = this, method = methodName, due = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int lastFrame;
        internal float resumeAt;

        internal void Step()
        {
            lastFrame = Engine.frameCount;
            if (!routine.MoveNext())
            {
                done = true;
                Engine.coroutines.Remove(this);
                return;
            }
            if (routine.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }

        internal bool Ready()
        {
            object wait = routine.Current;
            if (wait is WaitForSeconds) return Time.time >= resumeAt;
            if (wait is WaitUntil u) return u.predicate();
            if (wait is Coroutine c) return c.done;
            // Anything else, null included, resumes on the next frame; a yielded IEnumerator is
            // not run as a nested coroutine, which Unity does.
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>The host's side of the engine: one call runs one frame of dt seconds of simulated time.</summary>
    public static class Engine
    {
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static int frameCount;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        /// <summary>The parameterless method of that name on the most derived class that declares
        /// it, private or public.</summary>
        static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out var method))
            {
                for (Type t = type; method == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, name)] = method;
            }
            return method;
        }

        internal static void Send(Behaviour target, string message)
        {
            MethodInfo method = Message(target.GetType(), message);
            if (method == null) return;
            try
            {
                // The return value is dropped, so a Start or other message declared as IEnumerator
                // never runs its body, whereas Unity starts it as a coroutine.
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // The original exception leaves RunFrame and ends the frame there, whereas Unity
                // logs an exception thrown by a script and goes on with the other scripts.
                ExceptionDispatchInfoThrow(e.InnerException);
            }
        }

        static void ExceptionDispatchInfoThrow(Exception e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
        }

        public static void RunFrame(float dt)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            var live = behaviours.Where(b => !b.destroyed && b.awoken && b.isActiveAndEnabled).ToArray();
            foreach (var b in live)
                if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // Only Start and Update are sent each frame; FixedUpdate and LateUpdate never run,
            // unlike Unity.
            foreach (var b in live)
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, "Update");

            foreach (var co in coroutines.ToArray())
                if (!co.done && co.lastFrame < frameCount && coroutines.Contains(co) && co.Ready()) co.Step();

            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) SendInvoke(inv.owner, inv.method);
            }

            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.isActiveAndEnabled && b is IFrameAdvance a) a.Advance();

            for (int i = 0; i < pendingDestroys.Count; i++) DestroyNow(pendingDestroys[i]);
            pendingDestroys.Clear();
        }

        static void SendInvoke(MonoBehaviour owner, string name)
        {
            if (Message(owner.GetType(), name) == null) Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
            else Send(owner, name);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.Deactivate();
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components) Forget(c);
                go.destroyed = true;
                GameObject.all.Remove(go);
                go.transform.SetParent(null);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.isActiveAndEnabled) b.Disabled();
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b)
            {
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
                coroutines.RemoveAll(r => ReferenceEquals(r.owner, b));
                invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
            }
        }

        /// <summary>Empties the scene and resets time, input, PlayerPrefs and the sound plugin.</summary>
        public static void Reset()
        {
            // Objects are only marked destroyed, with no OnDisable or OnDestroy, whereas Unity
            // sends both when a scene is unloaded.
            foreach (var go in GameObject.all.ToArray())
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            GameObject.all.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Input.SetTouches();
            PlayerPrefs.DeleteAll();
            AndroidJavaObject.ResetPlugin();
        }
    }

    /// <summary>Components that move on with simulated time each frame (animators, particle systems).</summary>
    internal interface IFrameAdvance
    {
        void Advance();
    }
}
