// Stand-in for Unity's engine (UnityEngine): GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad;
        private bool active = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            Type transformType = componentTypes.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach(transformType);
            PlayerLoop.roots.Add(this);
            foreach (Type t in componentTypes.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, Transform transformToUse)
        {
            this.name = name;
            transform = transformToUse;
            transformToUse.go = this;
            components.Add(transformToUse);
            PlayerLoop.roots.Add(this);
        }

        private Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        internal void SetActiveRaw(bool value) => active = value;

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) PlayerLoop.Activate(this);
            else if (was && !now) PlayerLoop.Deactivate(this);
        }

        /// <summary>
        /// An undefined tag just compares unequal here; Unity also logs an error for a tag that is
        /// not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                Transform old = transform;
                transform = (Transform)Attach(type);
                transform.CopyFrom(old);
                components.Remove(old);
                components.Remove(transform);
                components.Insert(0, transform);
                return transform;
            }
            Component c = Attach(type);
            if (activeInHierarchy) PlayerLoop.Activate(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children.ToList()) Collect(child, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too here, while Unity's GetComponentInParent skips
            // components on inactive objects by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            // Only an exact name is matched here; Unity's Find also accepts a slash-separated path
            // through parents to a child.
            return PlayerLoop.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool onEnableSent;
        [NonSerialized] internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go != null && go.activeInHierarchy && awoken) PlayerLoop.SetEnabled(this, value);
            }
        }

        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => PlayerLoop.StopCoroutine(this, routine);
    }
}
