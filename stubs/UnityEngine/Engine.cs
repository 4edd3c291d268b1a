// Stand-in for the Unity player, not Unity's code: the part the host program drives. It registers
// scenes, builds prefabs, and runs the frame loop (Awake, Start, trigger physics, Update,
// coroutines, LateUpdate, delayed Destroy, scene loads) in its plainest form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed step of every frame, read by the scripts as Time.deltaTime.</summary>
        public const float Step = 0.02f;
        /// <summary>The project's layer settings, read through LayerMask.NameToLayer.</summary>
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();
        /// <summary>Set by Application.Quit; the host's loop ends on it.</summary>
        public static bool quitting { get; internal set; }
        internal static string activeScene;

        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; public int frame; }

        internal static double now;
        static int frame;
        internal static bool building, makingPrefab;
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static string pendingScene;

        /// <summary>Clears every scene object, scene, callback, input and the clock, for a new start.</summary>
        public static void Reset()
        {
            live.Clear(); destroys.Clear(); routines.Clear(); scenes.Clear(); touching.Clear(); Layers.Clear();
            now = 0; frame = 0; quitting = false; pendingScene = activeScene = null;
            Input.Clear();
            SceneManager.ClearCallbacks();
        }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Builds an asset: its objects are in no scene and never wake.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            makingPrefab = true;
            try { return build(); } finally { makingPrefab = false; }
        }

        /// <summary>Replaces every object not kept by DontDestroyOnLoad with the named scene.</summary>
        public static void Load(string name)
        {
            foreach (GameObject g in live.ToArray())
                if (g.transform.parent == null && !g.kept) DestroyNow(g);
            building = true;
            try { scenes[name](); } finally { building = false; }
            Wake();
            activeScene = name;
            SceneManager.RaiseLoaded(new Scene { name = name });
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0 && !quitting; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            now += Step;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Physics();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "Update");
            foreach (Routine r in routines.ToArray())
                if (r.frame < frame && now >= r.resumeAt - 1e-6) Resume(r);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "LateUpdate");
            foreach (var d in destroys.ToArray())
            {
                if (now < d.due - 1e-6) continue;
                destroys.Remove(d);
                if (d.obj) DestroyNow((GameObject)d.obj);
            }
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                Load(next);
            }
            Input.EndFrame();
        }

        internal static IEnumerable<GameObject> Live() => live.Where(g => g.activeInHierarchy).ToArray();

        // The components of type T on live, active objects, as they stand now.
        internal static T[] Live<T>() => Live().SelectMany(g => g.components.OfType<T>()).ToArray();

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Live<MonoBehaviour>().Where(b => b.enabled && b.awoken && b.gameObject.activeInHierarchy);

        // Awake once for every script on a live, active object, unless a scene is still being built.
        internal static void Wake()
        {
            if (building) return;
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b.awoken) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        // Messages reach private methods too, as Unity's do; a script's exception is not wrapped.
        static void Call(object target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.owner || !r.body.MoveNext()) return;
            r.frame = frame;
            r.resumeAt = now + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(r);
        }

        // OnTriggerEnter goes to both objects in the step where two enabled colliders start to overlap.
        static void Physics()
        {
            CapsuleCollider[] colliders = Live<CapsuleCollider>().Where(c => c.enabled).ToArray();
            void Send(Collider to, Collider other)
            {
                foreach (MonoBehaviour s in to.gameObject.components.OfType<MonoBehaviour>().ToArray()) Call(s, "OnTriggerEnter", other);
            }
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CapsuleCollider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    overlapping.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a, b);
                    Send(b, a);
                }
            touching = overlapping;
        }

        static void DestroyNow(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
            live.Remove(g);
        }

        // Copies the whole hierarchy with every serialized field; references into the copied
        // hierarchy point at the copies. The copy wakes before it is returned.
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from)
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                                f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.localEulerAngles = rotation.eulerAngles;
            }
            Wake();
            return copy;
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer, activeSelf = g.activeSelf };
            copy.transform.parent = parent;
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (Component c in g.components)
                if (c is not Transform) map[c] = copy.AddRaw(c.GetType());
            foreach (Transform child in g.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is not Array array) return value;
            var copied = (Array)array.Clone();
            for (int i = 0; i < copied.Length; i++) copied.SetValue(Remap(copied.GetValue(i), map), i);
            return copied;
        }
    }
}
