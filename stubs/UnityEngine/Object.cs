// Stand-in for Unity's engine: objects, components and the scene hierarchy, with only the members that the
// game's scripts and its host call.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = (GameObject)Instantiate(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Copies the whole hierarchy with every component and its field values; the copy keeps the
        /// original's local pose under the parent.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            var copy = Copy((GameObject)original, parent);
            copy.name += "(Clone)";
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            foreach (var component in original.components)
            {
                // MemberwiseClone is shallow here: a field that refers to an object inside the
                // original hierarchy, or to a list, still refers to the original. Unity points
                // such references at the copies instead.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is Transform transform)
                {
                    transform.parentTransform = null;
                    transform.children = new List<Transform>();
                    copy.components[0] = copy.transform = transform;
                }
                else
                {
                    copy.components.Add(clone);
                }
                if (clone is MonoBehaviour behaviour)
                    behaviour.started = false;
            }
            copy.transform.Attach(parent);
            copy.SetActive(original.activeSelf);
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            foreach (var component in copy.components.ToArray())
                Engine.Send(component, "Awake");
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            SceneManager.roots.Add(this);
        }

        /// <summary>A RectTransform, added to a new object, takes the place of its Transform as in a UI object.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform rect)
                components[0] = transform = rect;
            else
                components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }

        /// <summary>
        /// Only the flag changes here, whereas Unity also runs OnEnable or OnDisable, and Awake on
        /// first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>()
        {
            foreach (var component in components)
                if (component is T found)
                    return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            var found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        /// <summary>This object first, then its descendants in child order; inactive objects are skipped.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy)
                Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            foreach (var component in components)
                if (component is T match)
                    found.Add(match);
            foreach (var child in transform.children)
                if (child.gameObject.activeSelf)
                    child.gameObject.Collect(found);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>An active object of the current scene with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            // This stub compares a name that contains a slash as a whole name, whereas Unity reads
            // it as a path.
            foreach (var root in SceneManager.roots)
                foreach (var transform in root.GetComponentsInChildren<Transform>())
                    if (transform.name == name)
                        return transform.gameObject;
            return null;
        }

        /// <summary>Calls the method of that name, private ones too, on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A missing method is passed over silently here, whereas Unity by default logs an
            // error when no component has it.
            foreach (var component in components.ToArray())
                Engine.Send(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public Vector3 position
        {
            // The parent's scale is left out of the world position here, whereas Unity scales the
            // local position by it.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        /// <summary>Moves this object under the parent (the scene's root level for null), keeping its world pose.</summary>
        public void SetParent(Transform parent)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            Attach(parent);
            position = worldPosition;
            rotation = worldRotation;
        }

        internal void Attach(Transform parent)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                SceneManager.roots.Remove(gameObject);
            parentTransform = parent;
            if (parent != null)
                parent.children.Add(this);
            else
                SceneManager.roots.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
    }
}
