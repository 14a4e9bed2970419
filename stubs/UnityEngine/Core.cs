// Stand-in for the Unity engine, which this machine lacks: objects, components and the player
// loop, run as Unity runs them (Awake and OnEnable on activation, Start before the first Update,
// Update each frame, OnDisable on deactivation). Only what the scripts, the start and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// On an active object the new component wakes and is enabled at once; on an inactive one
        /// it waits until the object is activated, so fields can be set first as the inspector does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy) (component as MonoBehaviour)?.Enable();
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public IEnumerable<Component> GetComponents()
        {
            return components;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        void Propagate(bool active)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                if (active) behaviour.Enable(); else behaviour.Disable();
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Propagate(active);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        Transform parentR;
        public readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Set while the object is inactive; reparenting fires no enable callbacks here.
        /// </summary>
        public Transform parent
        {
            get { return parentR; }
            set
            {
                parentR?.children.Remove(this);
                parentR = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        bool awake;
        internal bool started;
        internal bool active;

        public bool isActiveAndEnabled
        {
            get { return active; }
        }

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Engine.behaviours.Add(this);
                Call("Awake");
            }
            active = true;
            Call("OnEnable");
        }

        internal void Disable()
        {
            active = false;
            Call("OnDisable");
        }

        /// <summary>
        /// Calls a message method of the script if it has one. As in Unity, an exception is logged
        /// and the frame goes on.
        /// </summary>
        internal void Call(string method)
        {
            try
            {
                GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception in " + GetType().Name + "." + method + ": " + e.InnerException);
            }
        }

        /// <summary>
        /// Calls the method once, time seconds of frames later.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }
    }

    /// <summary>
    /// The player loop: the start and the tests run it one frame at a time.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static float time;

        /// <summary>
        /// Start for the behaviours enabled since the last frame, Update for every enabled one, then
        /// the Invoke calls that fall due and a scene load that was asked for.
        /// </summary>
        public static void RunFrame(float deltaTime = 0.1f)
        {
            foreach (var behaviour in behaviours.ToList())
            {
                if (!behaviour.active || behaviour.started) continue;
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.ToList())
                if (behaviour.active) behaviour.Call("Update");

            time += deltaTime;
            foreach (var due in invokes.Where(i => i.at <= time).ToList())
            {
                invokes.Remove(due);
                if (due.target.active) due.target.Call(due.method);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>
        /// Disables and destroys every behaviour, as Unity does with the scene it unloads.
        /// </summary>
        public static void UnloadScene()
        {
            foreach (var behaviour in behaviours.ToList())
            {
                if (behaviour.active) behaviour.Disable();
                behaviour.Call("OnDestroy");
            }
            behaviours.Clear();
            invokes.Clear();
        }
    }
}
