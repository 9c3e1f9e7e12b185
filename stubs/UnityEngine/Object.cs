// Stand-in for the Unity engine (not Unity itself): objects, components and the transform
// hierarchy, kept by Unity's own rules as listed in shared/engine.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target) =>
            Engine.kept.Add(target is Component c ? c.gameObject : (GameObject)target);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.SceneObjects())
                foreach (var c in go.components)
                    if (c is T found) return found;
            return null;
        }

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>Copies the whole hierarchy; references into it point at the copies.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var originals = new List<GameObject>();
            Collect(original, originals);
            foreach (var go in originals)
            {
                map[go] = go.MemberwiseClone();
                foreach (var c in go.components) map[c] = c.MemberwiseClone();
            }
            foreach (var copy in new List<object>(map.Values)) RemapFields(copy, map);
            var root = (GameObject)map[original];
            root.name = original.name + "(Clone)";
            root.isPrefab = false;
            root.transform.parentTransform = null;
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            foreach (var go in originals)
            {
                var copy = (GameObject)map[go];
                Engine.scene.Add(copy);
                foreach (var c in copy.components)
                    if (c is MonoBehaviour mb) mb.awoken = mb.started = false;
            }
            return root;
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform.children) Collect(child.gameObject, into);
        }

        static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string))
                        f.SetValue(target, Remap(f.GetValue(target), map));
        }

        // Each copy gets its own lists, arrays, dictionaries and serializable data objects.
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Object) return value;
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return map[value] = copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(Remap(item, map));
                return map[value] = copy;
            }
            if (value is IDictionary dictionary && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dictionary) copy[e.Key] = Remap(e.Value, map);
                return map[value] = copy;
            }
            if (type.Namespace == null && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                map[value] = copy;
                RemapFields(copy, map);
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isPrefab;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            // Unlike Unity, where AddComponent on an active object runs Awake before it returns,
            // this stub only creates and attaches the component; the new script's awoken flag
            // stays false.
            var c = (T)Activator.CreateInstance(typeof(T), true);
            if (c is IUIComponent && !(transform is RectTransform)) UseRectTransform();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // As in Unity, a UI component swaps the object's Transform for a RectTransform.
        void UseRectTransform()
        {
            var old = transform;
            var rect = new RectTransform { gameObject = this, localPosition = old.localPosition, localScale = old.localScale };
            rect.localRotation = old.localRotation;
            rect.parentTransform = old.parentTransform;
            rect.children = old.children;
            foreach (var child in rect.children) child.parentTransform = rect;
            if (old.parentTransform != null)
            {
                var siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            components[components.IndexOf(old)] = rect;
            transform = rect;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found && !c.destroyed) return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// A name containing '/' is compared whole here, whereas Unity's GameObject.Find reads it
        /// as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.SceneObjects())
                if (go.name == name) return go;
            return null;
        }

        /// <summary>
        /// Unlike Unity, which throws a UnityException for a tag that is not defined in the tag
        /// manager, this stub accepts any string and returns null when no object in the scene has
        /// that tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.SceneObjects())
                if (go.tag == tag) return go;
            return null;
        }

        internal GameObject Root() => transform.parentTransform == null ? this : transform.parentTransform.gameObject.Root();
    }

    internal interface IUIComponent { }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In Unity, setting enabled on a MonoBehaviour calls OnEnable or OnDisable; here the
        /// setter only stores the flag.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines)
                if (ReferenceEquals(c.owner, this)) c.done = true;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Quaternion local = Quaternion.identity;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation { get => local; set => local = value.Normalised(); }

        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? local : parentTransform.rotation * local;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value.Normalised();
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;

        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentTransform?.children.RemoveAll(c => ReferenceEquals(c, this));
            parentTransform = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
            localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only direct children whose name matches exactly are found; Unity's Transform.Find also
        /// accepts a path such as "a/b" and walks down it.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (var c in children)
                if (c.name == n) return c;
            return null;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class RectTransform : Transform { }
}
