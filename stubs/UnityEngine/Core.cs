// Stand-in for the Unity engine's object model: objects, components, transforms, behaviours and
// coroutines, with only the members the game and the host call. Lifecycle and coroutines are run
// by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // The copy keeps the original's name; Unity's Instantiate appends "(Clone)" to it.
            GameObject copy = original.Clone();
            copy.transform.SetParent(parent);
            if (copy.activeInHierarchy)
            {
                EngineHost.AwakeTree(copy);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject", params Type[] componentTypes)
        {
            this.name = name;
            transform = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            EngineHost.Register(this);
            foreach (Type type in componentTypes)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only Awake is sent, when the object becomes active in the hierarchy; unlike Unity,
            // no OnEnable or OnDisable message is sent.
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy)
            {
                EngineHost.AwakeTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (activeInHierarchy)
            {
                EngineHost.Awake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Depth first through this object and its children, inactive ones included.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // Unity's version without includeInactive skips inactive objects.
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Clone()
        {
            var copy = new GameObject(name);
            copy.active = active;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                if (!(component is Transform))
                {
                    copy.Attach(component.Copy());
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Clone().transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal virtual Component Copy()
        {
            // A shallow field copy, so references still point at the original's objects; Unity's
            // Instantiate remaps references within the copied hierarchy.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The owner's object is not checked for being active; Unity does not start a coroutine
            // on an inactive object.
            return EngineHost.StartCoroutine(this, routine);
        }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Parent scale is not applied here; in Unity a parent's scale and rotation also act on
            // the world position.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Keeps the local position and scale.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            // Unlike Unity's SetParent(parent), which keeps the world position by default.
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class YieldInstruction {}

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction {}

    public sealed class WaitForEndOfFrame : YieldInstruction {}

    public sealed class WaitWhile : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
