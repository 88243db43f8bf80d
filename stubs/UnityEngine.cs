// Plain stand-in for the engine's object model (objects, game objects, components, behaviours,
// transforms, coroutines), so that the game's scripts build and run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Any string is taken as a tag here, and CompareTag with an unknown tag just returns false. In
    /// Unity, setting a tag that is not defined in the project throws.
    /// </summary>
    public class Object
    {
        internal const BindingFlags Declared =
            BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static int lastId;
        readonly int id = ++lastId;
        string objectName = "";
        // Set once the object is destroyed; from then on it compares equal to null.
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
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
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static Object Instantiate(Object original)
        {
            return Copy(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Copy(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        // Destroys at the end of the current frame (or of the next one when called between frames).
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Host.ScheduleDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject)
            {
                ((GameObject)obj).DestroyTree();
            }
            else if (obj is Component && ((Component)obj).gameObject != null)
            {
                ((Component)obj).gameObject.RemoveComponent((Component)obj);
            }
        }

        // Marks the object; Host.UnloadScene destroys such objects too.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (go != null)
            {
                go.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Objects that are active in the hierarchy, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    found.Add(go as T);
                }
                foreach (Component c in go.components)
                {
                    if (c is T)
                    {
                        found.Add(c as T);
                    }
                }
            }
            return found.ToArray();
        }

        static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }

            // A prefab template is built again by its function.
            GameObject copy;
            Host.BeginDeferred();
            try
            {
                // The copy is rebuilt by the source's build function, so changes made to the
                // source after it was built don't reach the clone. Unity instead clones the object
                // as it currently stands.
                copy = source.prefabBuild();
                copy.name = source.name + "(Clone)";
                if (place)
                {
                    copy.transform.position = position;
                    copy.transform.rotation = rotation;
                }
            }
            finally
            {
                Host.EndDeferred();
            }
            if (original is GameObject)
            {
                return copy;
            }
            // The component of the same type and the same rank among that type.
            Type type = original.GetType();
            int rank = source.components.TakeWhile(c => !ReferenceEquals(c, original)).Count(c => c.GetType() == type);
            return copy.components.Where(c => c.GetType() == type).ElementAtOrDefault(rank);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;
        bool active = true;
        // Built for a prefab registered with Host.RegisterPrefab: kept out of the scene.
        internal bool isTemplate;
        internal Func<GameObject> prefabBuild;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Host.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
            {
                Host.Propagate(this, !before);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in need.types)
                {
                    // Any renderer satisfies a renderer requirement.
                    if (GetComponent(typeof(Renderer).IsAssignableFrom(required) ? typeof(Renderer) : required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour)
            {
                Host.Refresh((MonoBehaviour)c);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Can't remove Transform from " + name);
                return;
            }
            if (c is MonoBehaviour)
            {
                ((MonoBehaviour)c).Retire();
            }
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Host.Propagate(this, false);
            }
            DestroyNode();
            Transform parent = ownTransform.parent;
            if (parent != null)
            {
                parent.children.Remove(ownTransform);
            }
        }

        void DestroyNode()
        {
            foreach (Transform child in ownTransform)
            {
                child.gameObject.DestroyNode();
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).Retire();
                }
                c.destroyed = true;
            }
            destroyed = true;
            Host.Unregister(this);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public bool CompareTag(string value)
        {
            return owner.CompareTag(value);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    EnabledChanged();
                }
            }
        }

        internal virtual void EnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();

        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        // Stops its coroutines.
        internal void Retire()
        {
            Host.StopCoroutines(this);
            enableSent = false;
        }

        internal override void EnabledChanged()
        {
            if (enabled)
            {
                Host.Refresh(this);
            }
            else
            {
                enableSent = false;
            }
        }

        // Calls the message method of that name (any access level, declared here or in a base class),
        // if there is one.
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = FindMessage(GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            object[] pass = method.GetParameters().Length == 0 ? null : args;
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, pass, null);
        }

        static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            string key = type.FullName + ":" + message + ":" + argCount;
            MethodInfo found;
            if (!messageCache.TryGetValue(key, out found))
            {
                MethodInfo withArgs = null;
                MethodInfo withoutArgs = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && withArgs == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Declared))
                    {
                        if (m.Name != message)
                        {
                            continue;
                        }
                        int n = m.GetParameters().Length;
                        if (n == argCount && withArgs == null)
                        {
                            withArgs = m;
                        }
                        else if (n == 0 && withoutArgs == null)
                        {
                            withoutArgs = m;
                        }
                    }
                }
                found = withArgs ?? withoutArgs;
                messageCache[key] = found;
            }
            return found;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException("routine");
            }
            if (owner == null || destroyed || owner.isTemplate || !owner.activeInHierarchy)
            {
                string objectName = owner != null ? owner.name : "";
                Debug.LogError("Coroutine couldn't be started because the game object '" + objectName + "' is inactive!");
                return null;
            }
            return Host.StartRoutine(this, routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform ownParent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        // Parents move their children; rotation and scale do not affect positions here.
        public Vector3 position
        {
            get { return ownParent == null ? localPosition : ownParent.position + localPosition; }
            set { localPosition = ownParent == null ? value : value - ownParent.position; }
        }

        public Quaternion rotation
        {
            get { return ownParent == null ? localRotation : ownParent.rotation * localRotation; }
            set { localRotation = ownParent == null ? value : Quaternion.Inverse(ownParent.rotation) * value; }
        }

        public Transform parent
        {
            get { return ownParent; }
        }

        public Transform GetChild(int index)
        {
            // A bad index throws ArgumentOutOfRangeException from the list here, while Unity
            // throws a UnityException for a child out of bounds.
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, ownParent))
            {
                return;
            }
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            bool before = gameObject.activeInHierarchy;
            if (ownParent != null)
            {
                ownParent.children.Remove(this);
            }
            ownParent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
            bool after = gameObject.activeInHierarchy;
            if (before != after)
            {
                Host.Propagate(gameObject, after);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        // Turns the forward axis (+z) towards the point.
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        // Walks a copy of the children, so a loop may reparent or destroy them.
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        int wakeFrame;
        double wakeTime;
        bool atEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool IsDue(bool endOfFrame)
        {
            if (done)
            {
                return false;
            }
            return atEndOfFrame == endOfFrame && Time.frames >= wakeFrame && Time.now >= wakeTime - 1e-6;
        }

        // Runs the routine up to its next yield and notes what it waits for.
        internal void Step()
        {
            atEndOfFrame = false;
            wakeTime = double.NegativeInfinity;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch
            {
                done = true;
                throw;
            }
            if (!more || done)
            {
                done = true;
                return;
            }
            object current = routine.Current;
            wakeFrame = Host.NextFrame;
            // Only WaitForSeconds and WaitForEndOfFrame are told apart here. Any other yielded
            // value, a Coroutine or a nested IEnumerator included, only resumes on the next frame.
            // In Unity, yielding a Coroutine or an enumerator waits until it has finished.
            if (current is WaitForSeconds)
            {
                wakeTime = Host.WaitStart + ((WaitForSeconds)current).seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                atEndOfFrame = true;
                wakeFrame = Host.EndOfFrame;
            }
        }
    }
}
