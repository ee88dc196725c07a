// Stand-in for Unity: scene objects, components and behaviours, written from the scripts' calls.
// Every GameObject belongs to the loaded scene (see Engine) and carries a RectTransform, as UI
// objects do. Positions are kept per transform: moving a parent does not move its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>Clones the component's object, with its children, and returns the clone's component.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a Component can be cloned here: a GameObject fails this cast, while Unity's
            // Instantiate clones it.
            var component = (Component)(Object)original;
            var clone = component.gameObject.Clone(null);
            return (T)(Object)clone.components[component.gameObject.components.IndexOf(component)];
        }

        /// <summary>Destroys a GameObject and its children at once: their behaviours get OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            var go = obj as GameObject;
            // A component given here is left as it is, and a GameObject goes at once; Unity
            // removes a destroyed component and defers all destruction to the end of the frame.
            if (go == null || go.destroyed) return;
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour b && b.awoken) Engine.Send(b, "OnDestroy");
                c.destroyed = true;
            }
            go.transform.parent = null;
            Engine.objects.Remove(go);
        }

        /// <summary>Components of type T on active objects of the loaded scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public override string name { get; set; }
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, as Unity sends them.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components.OfType<T>()) return c;
            return default(T);
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            clone.components.Clear();
            foreach (var c in components) clone.components.Add(c.CloneFor(clone));
            clone.transform.parent = parent;
            foreach (Transform child in transform.children) child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform m_Parent;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => m_Parent;
            set
            {
                m_Parent?.children.Remove(this);
                m_Parent = value;
                m_Parent?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        internal override Component CloneFor(GameObject owner)
        {
            var t = (Transform)base.CloneFor(owner);
            t.children = new List<Transform>();
            t.m_Parent = null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        /// <summary>
        /// Always centred on the transform, as with a pivot of (0.5, 0.5); Unity derives the rect
        /// from the actual pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Canvas : Behaviour { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine to its first yield now; the loop resumes it later.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        /// <summary>Stops only the routine that is this very enumerator.</summary>
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.enumerator == routine);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order) { }
    }
}
