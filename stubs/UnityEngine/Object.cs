// Stand-in for the Unity engine (UnityEngine.dll): Object, GameObject, Component, Behaviour and
// MonoBehaviour with Unity's life cycle, messages, coroutines and invokes. Driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        string objectName = "";
        internal bool destroyed;
        internal readonly int id = ++count;

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }
        public string name { get { return GetName(); } set { SetName(value); } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name; Unity's ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, (Action<Transform>)(t => { t.position = position; t.rotation = rotation; }));
        }
        static T Instantiate<T>(T original, Action<Transform> place) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component comes back as the same object;
            // Unity makes a copy of other assets, such as materials.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.CloneTree(source, null, map);
            Cloner.CopyFields(map);
            copy.name = source.name + "(Clone)";
            place?.Invoke(copy.transform);
            Host.AddRoot(copy);
            if (copy.activeInHierarchy) Life.Activate(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Host.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks whatever root the object sits under, even for a child; Unity accepts only root
            // objects here and warns for any other.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }

    static class Cloner
    {
        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, parent, source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform s = source.transform, t = copy.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[s] = t;
            foreach (var c in source.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in s.children.ToList()) CloneTree(child.gameObject, t, map);
            return copy;
        }

        // Copies what Unity would serialize: an engine component's data, a script's public and
        // [SerializeField] fields; references into the copied tree point at the copies.
        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                // The life cycle's own flags (MonoBehaviour's) start afresh in the copy.
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    if (t == typeof(MonoBehaviour)) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!(engine || f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)))
                            continue;
                        f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
                    }
                }
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // A copied event starts empty, with no listeners; Unity carries an event's
                // serialized persistent listeners over to the clone.
                case Events.UnityEvent e: return Activator.CreateInstance(e.GetType(), true);
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                // Dictionary contents are copied over, although Unity does not serialize
                // dictionaries, so in Unity a clone keeps only what its field initializer gives.
                case IDictionary d:
                    var dictionary = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in d) dictionary[e.Key] = e.Value;
                    return dictionary;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(Copy(item, map));
                    return list;
                default: return value;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        internal bool keep;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, null, true)
        {
            Host.AddRoot(this);
            foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, Transform parent, bool active)
        {
            this.name = name;
            this.active = active;
            // Every object gets a RectTransform here; in Unity only UI objects do, and others get
            // a plain Transform.
            var t = new RectTransform { go = this };
            components.Add(t);
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                var p = transform.parent;
                return p == null ? !asset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                if (was) Life.Deactivate(this); else Life.Activate(this);
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) { Life.Wake(b); Life.Refresh(b); }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => (c as Object)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { Life.Send(this, methodName, null, false, true); }
        public void SendMessage(string methodName, object value) { Life.Send(this, methodName, value, true, true); }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in Host.roots.ToList())
                {
                    if (root.name != parts[0]) continue;
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) t = root.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Host.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return Host.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        internal override string GetName() { return go.name; }
        internal override void SetName(string value) { go.name = value; }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && go.activeInHierarchy) { Life.Wake(b); Life.Refresh(b); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Life.Method(GetType(), methodName, value == null ? 0 : 1) ?? Life.Method(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            var c = StartCoroutine(routine);
            if (c != null) c.method = methodName;
            return c;
        }
        public void StopCoroutine(string methodName) { Host.coroutines.RemoveAll(c => c.owner == this && c.method == methodName); }

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Invocation(this, methodName, Time.time + time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Invocation(this, methodName, Time.time + time, repeatRate));
        }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double due;
        internal float rate;
        internal Invocation(MonoBehaviour owner, string method, double due, float rate)
        {
            this.owner = owner; this.method = method; this.due = due; this.rate = rate;
        }
    }

    // The life cycle: Awake, OnEnable, OnDisable, OnDestroy and messages by name, any access level.
    static class Life
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out var found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[key] = found;
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            var m = Method(b.GetType(), name, 0);
            if (m == null) return;
            object result = Run(() => m.Invoke(b, null));
            if (result is IEnumerator routine) b.StartCoroutine(routine);
        }

        internal static object Run(Func<object> call)
        {
            try { return call(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                var m = Method(b.GetType(), name, hasValue ? 1 : 0) ?? (hasValue ? Method(b.GetType(), name, 0) : null);
                if (m == null || !b) continue;
                received = true;
                Run(() => m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }));
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject root)
        {
            foreach (var b in root.components.OfType<MonoBehaviour>().ToList()) yield return b;
            foreach (Transform child in root.transform.children.ToList())
                foreach (var b in Behaviours(child.gameObject)) yield return b;
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken || !b.go.activeInHierarchy) return;
            b.awoken = true;
            Host.behaviours.Add(b);
            Call(b, "Awake");
        }

        internal static void Refresh(MonoBehaviour b)
        {
            bool on = b && b.enabled && b.awoken && b.go.activeInHierarchy;
            if (on == b.live) return;
            b.live = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void Activate(GameObject root)
        {
            var all = Behaviours(root).ToList();
            foreach (var b in all) Wake(b);
            foreach (var b in all) Refresh(b);
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (var b in Behaviours(root)) Refresh(b);
            Host.coroutines.RemoveAll(c => !c.owner.go.activeInHierarchy);
        }

        internal static void Destroy(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Behaviours(go).ToList();
                foreach (var b in all) { b.enabled = false; }
                foreach (var b in all) if (b.awoken) Call(b, "OnDestroy");
                MarkDestroyed(go);
                var t = go.transform;
                if (t.parent != null) t.parent.children.Remove(t); else Host.roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b) { b.enabled = false; if (b.awoken) Call(b, "OnDestroy"); }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
            Host.behaviours.RemoveAll(b => b.destroyed);
            Host.coroutines.RemoveAll(r => r.owner.destroyed);
            Host.invokes.RemoveAll(i => i.owner.destroyed);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }
}
