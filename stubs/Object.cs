// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour): objects live in the current scene, components wake and are destroyed as the
// engine does it, and a destroyed object compares equal to null.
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

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject with its components' field values; the copy then wakes.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, and the copy gets no children; Unity also
            // copies components and the whole hierarchy.
            GameObject source = original as GameObject ?? throw new ArgumentException("Instantiate takes a GameObject");
            GameObject copy = new GameObject();
            copy.name = source.name + "(Clone)";
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !c.destroyed))
            {
                // This is a shallow copy, so references to the source's objects stay on them,
                // unlike Unity, which redirects them to the copies.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                Host.Register(clone);
            }
            copy.WakeAll();
            return copy as T;
        }

        /// <summary>Destroys at the end of the frame; a GameObject takes its children with it.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Host.destroyQueue.Add(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components).OfType<T>().FirstOrDefault(c => !c.destroyed);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;

        public string tag = "Untagged";
        public int layer;
        public bool isStatic;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this(true)
        {
        }

        /// <summary>A GameObject kept out of the scene (a prefab's template) is never woken.</summary>
        internal GameObject(bool inScene)
        {
            name = "New Game Object";
            this.inScene = inScene;
            // The Transform is not put in components, so GetComponent<Transform>() gives null
            // here, unlike Unity.
            transform = new Transform();
            transform.gameObject = this;
            if (inScene)
            {
                Host.objects.Add(this);
            }
        }

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // This only wakes behaviours that were never woken, and sends no OnEnable or OnDisable
            // as Unity does.
            activeSelf = value;
            WakeAll();
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Host.Register(component);
            if (component is MonoBehaviour behaviour)
            {
                Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;

        internal Component GetComponent(Type type) =>
            components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray();

        internal void WakeAll()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Wake(behaviour);
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.WakeAll();
            }
        }

        void Wake(MonoBehaviour behaviour)
        {
            if (inScene && !behaviour.awoken && !behaviour.destroyed && activeInHierarchy)
            {
                behaviour.awoken = true;
                Host.Send(behaviour, "Awake");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.stopped = true;
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            // Parent scale plays no part in the world position here, unlike Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>The child keeps its world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }
    }
}
