// Stand-in for the Unity engine, not the engine itself: objects, components and the scripts'
// messages, only as far as this game's scripts call them. Engine.cs drives them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object tests false and equals null.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object x, Object y) => x ? ReferenceEquals(x, y) : !y;
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        // Copies an object with its children, tags and components, named "<name>(Clone)".
        public static Object Instantiate(Object original)
        {
            // Only a GameObject is accepted here, unlike Unity, which also copies a component's
            // object; copied fields also keep pointing at the original's objects, where Unity
            // remaps references within the copied tree.
            var copy = Copy((GameObject)original, null);
            copy.name += "(Clone)";
            Engine.Awake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, GameObject parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            if (parent) copy.transform.SetParent(parent.transform);
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script) script.awoken = script.started = false;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy);
            return copy;
        }

        public static void Destroy(Object o)
        {
            // Destroy acts at once and takes only a GameObject, unlike Unity, which waits until
            // after the current Update loop and can remove a single component.
            var gone = (GameObject)o;
            if (gone.transform.parent) gone.transform.parent.children.Remove(gone.transform);
            Engine.roots.Remove(gone);
            foreach (var x in Engine.Tree(gone))
            {
                x.destroyed = true;
                x.components.ForEach(c => c.destroyed = true);
            }
        }

        public static void DontDestroyOnLoad(Object target) => Engine.kept.Add((GameObject)target);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        // A new object stands in the loaded scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awake(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Awake(this);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Only active objects are found.
        public static GameObject Find(string name) => Engine.All().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName);
        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        // No object that this game moves has a parent, so local and world placement are one.
        public Vector3 localPosition { get => position; set => position = value; }
        public Quaternion localRotation { get => rotation; set => rotation = value; }

        public void SetParent(Transform parent)
        {
            // A null parent throws here and an old parent keeps the child in its list, unlike
            // Unity, which moves the object, to the scene root if the parent is null.
            Engine.roots.Remove(gameObject);
            this.parent = parent;
            parent.children.Add(this);
        }

        // A direct child by name, inactive ones too.
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public class Collider : Component
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }
}
