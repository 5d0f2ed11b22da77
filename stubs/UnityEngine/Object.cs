// Stand-in for the Unity engine (UnityEngine): objects, components and the hierarchy, with only
// the members that the game's scripts call. A destroyed object compares equal to null, as in Unity.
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

        internal virtual bool Alive { get { return !destroyed; } }

        public static bool operator ==(Object a, Object b)
        {
            return IsAlive(a) ? ReferenceEquals(a, b) : !IsAlive(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        static bool IsAlive(Object o)
        {
            return (object)o != null && o.Alive;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !Alive;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Builds a new scene object from a layout that Resources.Load answered.</summary>
        public static Object Instantiate(Object original)
        {
            // Only a layout loaded by Resources.Load can be copied here; any other object throws
            // an InvalidCastException, whereas Unity clones any object it is given.
            return ((Prefab)original).Build();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject go = (GameObject)Instantiate(original);
            // The rotation argument is ignored, unlike Unity, which applies it to the new object.
            go.transform.localPosition = position;
            return go;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f)
            {
                Host.After(t, null, () => Destroy(obj));
                return;
            }
            // Destruction takes effect at once, unlike Unity, which delays it until the end of the
            // frame; a Transform is left as it is, where Unity refuses with an error.
            if (obj is GameObject go)
            {
                go.MarkDestroyed();
                go.transform.parent = null;
                Host.roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            go.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        private bool activeSelfValue = true;
        private readonly Transform transformValue;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform { gameObject = this };
            components.Add(transformValue);
            Host.roots.Add(this);
        }

        public Transform transform { get { return transformValue; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return Alive && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        [Obsolete("use activeSelf or SetActive")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!was && activeInHierarchy)
            {
                Host.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!Host.building && activeInHierarchy)
            {
                Host.Awake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        /// <summary>This object and its descendants, depth first.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive = true)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject go in child.gameObject.Tree(includeInactive))
                {
                    yield return go;
                }
            }
        }

        internal void MarkDestroyed()
        {
            foreach (GameObject go in Tree())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
        }

        static IEnumerable<GameObject> Active()
        {
            return Host.roots.ToArray().SelectMany(r => r.Tree(false));
        }

        public static GameObject Find(string name)
        {
            return Active().FirstOrDefault(go => go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Active().FirstOrDefault(go => go.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Active().Where(go => go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal bool awoken;
        internal bool started;

        internal override bool Alive { get { return !destroyed && gameObject.Alive; } }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so turning it on or off calls no OnEnable or OnDisable, as Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the named method of this script after delay seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.After(time, this, () => Host.Send(this, methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartRoutine(this, routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                if (parentValue != null)
                {
                    parentValue.children.Remove(this);
                }
                else
                {
                    Host.roots.Remove(gameObject);
                }
                bool wasActive = gameObject.activeInHierarchy;
                // Only localPosition is kept, so the world position changes with the new parent,
                // unlike Unity's parent setter, which keeps the world position.
                parentValue = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                else if (gameObject.Alive)
                {
                    Host.roots.Add(gameObject);
                }
                if (!wasActive && gameObject.activeInHierarchy)
                {
                    Host.Wake(gameObject);
                }
            }
        }

        /// <summary>The child found by name, or by a path a/b/c through the children.</summary>
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t == null ? null : t.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
