// Stands in for the Unity engine, which can't run here: objects, components and the messages
// that Unity sends to scripts. Written from the calls that src/ makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed, dying;

        public virtual string name { get; set; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>From the call on, the object gets no messages; it is gone at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (Dead(o) || o.dying) return;
            var gameObject = o as GameObject;
            if (gameObject is object) gameObject.Stop();
            else if (o is MonoBehaviour) ((MonoBehaviour)o).Disable();
            o.dying = true;
            Host.dying.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            // Marks the object's own GameObject whatever its parent. A scene load removes only
            // root objects that are not marked, so a marked child still goes with its root. Unity
            // applies DontDestroyOnLoad to root objects only.
            var component = o as Component;
            (component is object ? component.gameObject : (GameObject)o).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, activeSelf = true;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && !dying && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        internal IEnumerable<MonoBehaviour> Scripts() { return components.OfType<MonoBehaviour>().ToList(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            var script = component as MonoBehaviour;
            if (script != null && activeInHierarchy) script.Wake();
            return component;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            var tree = Tree().ToList();
            var before = tree.Select(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                foreach (var script in tree[i].Scripts())
                {
                    if (value) script.Wake(); else script.Disable();
                }
                if (!value) Host.routines.RemoveAll(r => r.owner.gameObject == tree[i]);
            }
        }

        /// <summary>Sends OnDisable down the tree and stops its coroutines, before it is destroyed.</summary>
        internal void Stop()
        {
            foreach (var g in Tree().ToList())
            {
                foreach (var script in g.Scripts()) script.Disable();
                Host.routines.RemoveAll(r => r.owner.gameObject == g);
                g.dying = true;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        /// <summary>
        /// A plain stored value here: moving a parent leaves its children where they are. In Unity,
        /// a child's world position follows its parent.
        /// </summary>
        public Vector3 position { get; set; }
        /// <summary>
        /// Set only through Rotate in this stub; Unity's eulerAngles also has a public setter.
        /// </summary>
        public Vector3 eulerAngles { get; private set; }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent is object) _parent.children.Remove(this);
                _parent = value;
                if (value is object) value.children.Add(this);
            }
        }

        /// <summary>Adds the angles up: exact while the body turns about one axis, as behTest does.</summary>
        public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                var script = this as MonoBehaviour;
                if (script == null || !gameObject.activeInHierarchy) return;
                if (value) script.Wake(); else script.Disable();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();
        internal bool awake, started, onEnabled;

        /// <summary>Runs the message of that name, found on the class or its bases whatever its access.</summary>
        internal void Send(string message)
        {
            MethodInfo method;
            string key = GetType().FullName + "." + message;
            if (!found.TryGetValue(key, out method))
            {
                for (Type t = GetType(); method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                found[key] = method;
            }
            if (method == null) return;
            try
            {
                var routine = method.Invoke(this, null) as IEnumerator;
                if (routine != null) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogErrorFormat("{0}", e.InnerException);
            }
        }

        /// <summary>Awake once, then OnEnable, as the behaviour comes alive on an active object.</summary>
        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (enabled && !dying && gameObject.activeInHierarchy && !onEnabled)
            {
                onEnabled = true;
                Send("OnEnable");
            }
        }

        internal void Disable()
        {
            if (!onEnabled) return;
            onEnabled = false;
            Send("OnDisable");
        }

        /// <summary>
        /// Returns nothing here, where Unity's returns a Coroutine. Both run the routine to its
        /// first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Host.Routine { owner = this, steps = routine };
            if (r.Step()) Host.routines.Add(r);
        }
    }
}
