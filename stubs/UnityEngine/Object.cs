// Stands in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;

        // A destroyed object compares equal to null, like in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)StandIn.Clone(original, parent, worldPositionStays);
        }

        /// <summary>
        /// Takes only a GameObject, since a component passed here makes the cast throw; Unity's
        /// Destroy removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).dying = true;

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return StandIn.components.OfType<T>().FirstOrDefault(c => c && ((Component)(object)c).gameObject.activeInHierarchy);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, keep, dying, wasActive;

        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when a tag is set that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, false, false)
        {
            StandIn.roots.Add(transform);
            StandIn.Refresh(this);
        }

        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Add(rect ? typeof(RectTransform) : typeof(Transform));
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            StandIn.Refresh(this);
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!isAsset) StandIn.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = Add(typeof(T));
            if (wasActive && c is Behaviour b) StandIn.Wake(b);
            return (T)c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set.
        /// </summary>
        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool awoken;

        public bool enabled { get; set; } = true;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal double resumeAt;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine };
            routines.Add(co);
            StandIn.Step(this, co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(c => c.routine == routine);

        public void StopAllCoroutines() => routines.Clear();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        /// <summary>
        /// Combines only the parents' rotations and positions. This Transform has no scale, while
        /// Unity's world position also applies each parent's scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Attach(p, worldPositionStays);
            StandIn.Refresh(gameObject);
        }

        internal void Attach(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else StandIn.roots.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) StandIn.roots.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = (worldPosition - position).normalized;
            float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Atan2(dir.y, Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z)) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0);
        }

        internal Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }
}
