// Stand-in for the Unity engine, not Unity's code: the object model that the game's scripts call
// (objects, game objects, components, transforms), each member in its plainest working form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object tests false although the reference is still held.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original, null, default);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);

        // Takes effect at the end of the frame in which the delay has run out.
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Engine.now + t));

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;

        public static T[] FindObjectsOfType<T>() => Engine.Live<T>();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        // Kept by DontDestroyOnLoad.
        internal bool kept;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag not defined
        /// in the project is set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)AddRaw(typeof(Transform));
            // A prefab built by the host is in no scene.
            if (!Engine.makingPrefab) Engine.live.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only Awake is triggered here; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
            Engine.Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null) AddComponent(required.type);
            Component added = AddRaw(type);
            Engine.Wake();
            return added;
        }

        internal Component AddRaw(Type type)
        {
            var added = (Component)Activator.CreateInstance(type, true);
            added.gameObject = this;
            components.Add(added);
            return added;
        }

        /// <summary>
        /// Only a plain name matches here; Unity's Find also takes a path such as Parent/Child.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's GetComponentInChildren, which by
        /// default skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (GetComponent<T>() is T found) return found;
            foreach (Transform child in transform.children)
                if (child.GetComponentInChildren<T>() is T inChild) return inChild;
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
    }

    /// <summary>Position and rotation through the parents; scale is kept but not applied to positions.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.TransformDirection(localPosition);
            set => localPosition = parent == null ? value : parent.Turn(value - parent.position, true);
        }

        // Keeps the world position, as Unity's parent setter does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                found = found?.children.FirstOrDefault(c => c.name == part);
            return found;
        }

        public Vector3 TransformDirection(Vector3 direction) => Turn(direction, false);

        // Euler angles in degrees applied in Unity's order (z, then x, then y), and undone in reverse.
        Vector3 Turn(Vector3 v, bool inverse)
        {
            if (inverse && parent != null) v = parent.Turn(v, true);
            float sign = inverse ? -1 : 1;
            Vector3 e = localEulerAngles * (sign * MathF.PI / 180);
            Vector3 Z(Vector3 a) => new Vector3(a.x * MathF.Cos(e.z) - a.y * MathF.Sin(e.z), a.x * MathF.Sin(e.z) + a.y * MathF.Cos(e.z), a.z);
            Vector3 X(Vector3 a) => new Vector3(a.x, a.y * MathF.Cos(e.x) - a.z * MathF.Sin(e.x), a.y * MathF.Sin(e.x) + a.z * MathF.Cos(e.x));
            Vector3 Y(Vector3 a) => new Vector3(a.x * MathF.Cos(e.y) + a.z * MathF.Sin(e.y), a.y, a.z * MathF.Cos(e.y) - a.x * MathF.Sin(e.y));
            v = inverse ? Z(X(Y(v))) : Y(X(Z(v)));
            return !inverse && parent != null ? parent.Turn(v, false) : v;
        }
    }
}
