// Stand-in for Unity's GameObject: a named holder of components under one transform, with
// activation (OnEnable/OnDisable through the host) and component lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        /// <summary>
        /// Any string is accepted here, while Unity throws for a tag that is not defined in its tag
        /// list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool deferred)
        {
            this.name = name;
            // Every object here gets a RectTransform, where Unity gives a plain GameObject a
            // Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            isAsset = Host.creatingAssets;
            if (!isAsset) Host.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Host.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = AddComponentDeferred(type, null);
            // While the host builds a scene, Awake and OnEnable wait until the scene is activated.
            // Unity's AddComponent runs them at once on an active object.
            if (!isAsset && !Host.building) Host.Wake(c);
            return c;
        }
        internal Component AddComponentDeferred(Type type, Behaviour template)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponentDeferred(rc.m_Type0, null);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (template != null) ((Behaviour)c).enabledValue = template.enabledValue;
            Serialization.FillDefaults(c, false);
            components.Add(c);
            if (!isAsset) Host.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> all = Collect<T>(includeInactive, true);
            return all.Count > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(includeInactive, false).ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        List<T> Collect<T>(bool includeInactive, bool firstOnly)
        {
            var list = new List<T>();
            Collect(list, includeInactive, firstOnly);
            return list;
        }
        void Collect<T>(List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t) { list.Add(t); if (firstOnly) return; }
            foreach (Transform child in transform)
            {
                child.gameObject.Collect(list, includeInactive, firstOnly);
                if (firstOnly && list.Count > 0) return;
            }
        }

        /// <summary>
        /// A plain string comparison here, whereas Unity logs an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }
    }
}
