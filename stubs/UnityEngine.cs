// Stand-in for the Unity engine (UnityEngine): objects, components, the Start/Update lifecycle,
// coroutines, Invoke and one frame loop (PlayerLoop) that the example host and the tests drive.
// No renderer, no physics, no editor: only what the project's code calls, done for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Returns only the bare name, while Unity's Object.ToString adds the type in
            // parentheses after the name.
            return name;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        private static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            foreach (var pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    CopyFields((Component)pair.Key, c, map);
                }
            }
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (Object o in map.Values)
            {
                if (o is MonoBehaviour b)
                {
                    PlayerLoop.Awake(b);
                }
            }
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.AddComponent(c.GetType(), false);
                }
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Copies the serialized fields (public or [SerializeField]) as Unity does; references into
        // the copied hierarchy point at the copies.
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(source), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                PlayerLoop.toDestroy.Add(obj);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;

        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform), false);
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag. Unity's SetActive also sends OnEnable or OnDisable, and it wakes
        /// scripts that have never been awoken right away. Here those scripts get Awake only at the
        /// next Step, just before their Start.
        /// </summary>
        public void SetActive(bool value)
        {
            _active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), true);
        }

        internal Component AddComponent(Type type, bool awake)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                PlayerLoop.behaviours.Add(b);
                if (awake)
                {
                    PlayerLoop.Awake(b);
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return;
            }
            found.AddRange(g.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in g.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so turning a script on or off sends no OnEnable or OnDisable message,
        /// unlike Unity's enabled property.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Func<bool> wait;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            PlayerLoop.coroutines.Add(c);
            // If the owner's object is inactive, Advance quietly marks the coroutine done. Unity
            // instead logs an error that the coroutine could not be started because the game
            // object is inactive.
            PlayerLoop.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in PlayerLoop.coroutines.Where(c => c.routine == routine))
            {
                c.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// The stand-in's one entry for hosts and tests: steps frames, delivers Unity's mouse messages
    /// and unloads the scene.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        private static readonly FrameContext context = new FrameContext();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static GameObject hovered;
        private static bool endOfFrame;

        public static int frameCount { get; private set; }

        /// <summary>
        /// Runs one frame: posted continuations, Start, Update, coroutines, invokes, the end of the
        /// frame and the deferred Destroy calls.
        /// </summary>
        public static void Step(int frames = 1)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            for (int n = 0; n < frames; n++)
            {
                frameCount++;
                Time.time += Time.deltaTime;
                context.RunPosted();
                if (hovered != null && IsClickable(hovered))
                {
                    Send(hovered, "OnMouseOver");
                }
                List<MonoBehaviour> live = behaviours.Where(b => !b.destroyed).ToList();
                foreach (MonoBehaviour b in live)
                {
                    if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                    {
                        Awake(b);
                        b.started = true;
                        if (Call(b, "Start") is IEnumerator routine)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                }
                // Only Update is called each frame. This stub never sends FixedUpdate or
                // LateUpdate, both of which Unity calls.
                foreach (MonoBehaviour b in live)
                {
                    if (b.started && !b.destroyed && b.isActiveAndEnabled)
                    {
                        Call(b, "Update");
                    }
                }
                RunCoroutines();
                foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
                {
                    invokes.Remove(invoke);
                    if (invoke.owner)
                    {
                        Call(invoke.owner, invoke.method);
                    }
                }
                endOfFrame = true;
                RunCoroutines();
                endOfFrame = false;
                DestroyPending();
            }
        }

        /// <summary>
        /// Runs the frames that make up the given game time, without pacing.
        /// </summary>
        public static void Run(float seconds)
        {
            Step(Math.Max(1, (int)Math.Ceiling(seconds / Time.deltaTime - 0.001f)));
        }

        /// <summary>
        /// Unity sends mouse messages only to an active object with an enabled 2D collider.
        /// </summary>
        public static bool IsClickable(GameObject target)
        {
            return target && target.activeInHierarchy && target.components.OfType<Collider2D>().Any(c => !c.destroyed && c.enabled);
        }

        public static bool Click(GameObject target)
        {
            if (!IsClickable(target))
            {
                return false;
            }
            Send(target, "OnMouseDown");
            Send(target, "OnMouseUp");
            Send(target, "OnMouseUpAsButton");
            return true;
        }

        public static bool Hover(GameObject target)
        {
            if (!IsClickable(target))
            {
                return false;
            }
            if (hovered != null && hovered != target)
            {
                Leave(hovered);
            }
            hovered = target;
            Send(target, "OnMouseEnter");
            return true;
        }

        public static bool Leave(GameObject target)
        {
            if (hovered != target || !IsClickable(target))
            {
                return false;
            }
            hovered = null;
            Send(target, "OnMouseExit");
            return true;
        }

        /// <summary>
        /// Destroys every object and ends coroutines, invokes and posted work, so another scene can
        /// be loaded in the same process.
        /// </summary>
        public static void Unload()
        {
            foreach (GameObject g in objects)
            {
                MarkDestroyed(g);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            context.Clear();
            hovered = null;
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        private static void Send(GameObject target, string message)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => !b.destroyed && b.enabled).ToList())
            {
                Call(b, message);
            }
        }

        private static object Call(MonoBehaviour b, string name)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, name)] = method;
            }
            try
            {
                return method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Advance(Coroutine c)
        {
            if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return;
            }
            if (c.wait != null && !c.wait())
            {
                return;
            }
            c.wait = null;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            int frame = frameCount;
            switch (c.routine.Current)
            {
                case WaitForSeconds w:
                    float until = Time.time + w.seconds;
                    c.wait = () => Time.time >= until;
                    break;
                case WaitForEndOfFrame _:
                    c.wait = () => endOfFrame || frameCount > frame;
                    break;
                case Coroutine other:
                    c.wait = () => other.done;
                    break;
                case IEnumerator nested:
                    Coroutine child = c.owner.StartCoroutine(nested);
                    c.wait = () => child.done;
                    break;
                default:
                    c.wait = () => frameCount > frame;
                    break;
            }
        }

        /// <summary>
        /// Destroyed objects and components are only flagged and unlinked here. Unlike Unity, no
        /// OnDestroy message is sent to their scripts, and Unload sends none either.
        /// </summary>
        private static void DestroyPending()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject g)
                {
                    g.transform.SetParent(null, true);
                    MarkDestroyed(g);
                }
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else
                {
                    o.destroyed = true;
                }
            }
            toDestroy.Clear();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        private static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in g.transform)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Runs async continuations on the frame loop, as Unity's synchronization context does.
        /// </summary>
        private class FrameContext : SynchronizationContext
        {
            private readonly List<(SendOrPostCallback, object)> posted = new List<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted)
                {
                    posted.Add((d, state));
                }
            }

            internal void RunPosted()
            {
                List<(SendOrPostCallback, object)> now;
                lock (posted)
                {
                    now = posted.ToList();
                    posted.Clear();
                }
                foreach (var (d, state) in now)
                {
                    d(state);
                }
            }

            internal void Clear()
            {
                lock (posted)
                {
                    posted.Clear();
                }
            }
        }
    }
}
