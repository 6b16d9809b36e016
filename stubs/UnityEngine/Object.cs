// A stand-in for the Unity engine: scene objects, their components and cloning.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Clones a GameObject and its components into the scene, then calls each script's Awake.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, this stub accepts only a GameObject (a Component original throws an
            // InvalidCastException) and keeps the source's name, where Unity appends "(Clone)".
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name);
            clone.layer = source.layer;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    // The copy is shallow: fields that point at the source's components or at
                    // other objects keep pointing there, whereas Unity remaps references within
                    // the cloned object to the clone.
                    clone.Attach(component.CloneWithoutOwner());
                }
            }
            foreach (Component component in clone.components)
            {
                component.Call("Awake");
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Every object of the loaded level; assets from Resources are never in it.
        /// </summary>
        internal static readonly List<GameObject> Scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        public string name;
        public int layer;
        public readonly Transform transform;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = Attach(new Transform());
            if (inScene) Scene.Add(this);
        }

        public Collider collider
        {
            get { return components.Find(c => c is Collider) as Collider; }
        }

        public Renderer renderer
        {
            get { return components.Find(c => c is Renderer) as Renderer; }
        }

        public static GameObject Find(string name)
        {
            return Scene.Find(o => o.name == name);
        }

        /// <summary>
        /// The first component whose type or one of its base types has that name.
        /// </summary>
        public Component GetComponent(string type)
        {
            foreach (Component component in components)
            {
                for (Type t = component.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type) return component;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            component.Call("Awake");
            return component;
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Collider collider
        {
            get { return gameObject.collider; }
        }

        internal Component CloneWithoutOwner()
        {
            return (Component)MemberwiseClone();
        }

        /// <summary>
        /// Calls the script's own parameterless method of that name, private or not, if it has one.
        /// </summary>
        internal void Call(string method)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                MethodInfo info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                    BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (info != null)
                {
                    info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    /// <summary>
    /// Its bounds are centred on the object's position; rotation is ignored.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size;

        public override Bounds bounds
        {
            get { return new Bounds(gameObject.transform.position, size); }
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }
}
