// Stand-in for the Unity engine (Object, GameObject, Component, MonoBehaviour, WaitForSeconds):
// only the members that the game's scripts, its scenes and the console host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.Clone(null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return original.Clone(position, rotation);
        }

        /// <summary>
        /// Takes effect at the end of the frame, with the object's children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.destroys.Add((GameObject)obj);
        }

        internal virtual Object Clone(Vector3? position, Quaternion rotation)
        {
            return Shallow();
        }

        internal Object Shallow()
        {
            return (Object)MemberwiseClone();
        }

        internal virtual bool Gone()
        {
            return false;
        }

        /// <summary>
        /// As in the engine, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            return ReferenceEquals(x, y) || x is null && y.Gone() || y is null && x.Gone();
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        internal override bool Gone()
        {
            return destroyed;
        }

        /// <summary>
        /// A new object is part of the open scene; typeof(RectTransform) gives it a RectTransform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>
        /// Throws once the object is destroyed, as in the engine.
        /// </summary>
        public T GetComponent<T>()
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The " + name + " object has been destroyed.");
            }
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag).ToArray();
        }

        /// <summary>
        /// Copies this object, its components and children into the scene; fields that pointed
        /// into the original point into the copy. Awake runs on the copy at once.
        /// </summary>
        internal Dictionary<Object, Object> CloneTree(Vector3? position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Copy(this, null, map);
            root.name = name + "(Clone)";
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            foreach (Component copy in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object target && map.TryGetValue(target, out Object inCopy))
                        {
                            field.SetValue(copy, inCopy);
                        }
                    }
                }
            }
            foreach (MonoBehaviour behaviour in map.Values.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, "Awake");
            }
            return map;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType());
            copy.tag = original.tag;
            copy.transform.CopyLocal(original.transform);
            copy.transform.SetParent(parent, false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.Shallow();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        internal override bool Gone()
        {
            return gameObject.destroyed;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal override Object Clone(Vector3? position, Quaternion rotation)
        {
            return gameObject.CloneTree(position, rotation)[this];
        }
    }

    /// <summary>
    /// The engine finds its messages (Awake, Start, Update, LateUpdate, OnApplicationQuit,
    /// OnMouseDown) by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// A disabled behaviour gets no Update or LateUpdate.
        /// </summary>
        public bool enabled { get; set; } = true;

        /// <summary>
        /// Runs the routine at once up to its first yield; the frame loop resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.routines.ForEach(r => r.done |= r.owner == this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
