// Stand-in for the Unity engine (not rebuilt): Object, GameObject, Component, Transform and
// MonoBehaviour, with only the members that the game's scripts and host/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        /// <summary>False when null or destroyed, as in Unity.</summary>
        public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

        /// <summary>
        /// Destruction happens at once, with children and components included, whereas Unity waits
        /// until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component component && obj)
            {
                component.gameObject.components.Remove(component);
                component.Destroyed();
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Components on inactive objects are found here too, unlike Unity, whose
            // FindObjectOfType skips inactive objects by default.
            return GameObject.all.SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? ((Component)target).gameObject).keptOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        /// <summary>Every live object, in the order made.</summary>
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            all.Add(this);
        }

        /// <summary>
        /// Only the flag changes in this stub: OnEnable and OnDisable are not sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>Awake is sent at once.</summary>
        public T AddComponent<T>() where T : Component
        {
            // Unity also sends OnEnable to a new behaviour on an active object, which this stub
            // does not.
            T component = Attach((T)Activator.CreateInstance(typeof(T), true));
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>The object itself first, then its children.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            return found;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
            foreach (Component component in components.ToList()) component.Destroyed();
            transform.SetParent(null);
            all.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal void Destroyed()
        {
            (this as MonoBehaviour)?.Send("OnDestroy");
            destroyed = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the first step at once, then one step a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }

        /// <summary>
        /// Calls the method of that name, private ones included, on a live behaviour of an active
        /// object; an exception is logged, as Unity does, and the caller goes on.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || destroyed || !gameObject.activeInHierarchy) return;
            try { method.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }
}
