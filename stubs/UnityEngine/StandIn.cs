// Stand-in for the game engine's player loop (UnityEngine), which is not on this machine: the life
// cycle by reflection, frames, coroutines, scene loading, the small box physics and the animation
// clips. Boot, Step, Wait, RegisterScene, AddClip, AddPrefab, Find and Broadcast are this stand-in's own
// entry, used by the host program in example/ and by the tests; the scripts never call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static string pendingScene;
        static int frame;

        /// <summary>Exceptions the scripts threw; the engine logs them and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        /// <summary>An animation clip for a state: its length, whether it loops, and its events,
        /// each a time and the method it calls on the animator's object.</summary>
        public static void AddClip(string state, float length, bool loop, params (float time, string method)[] events)
        {
            clips[state] = new Clip { length = length, loop = loop, events = events };
        }

        /// <summary>The prefab that Resources.Load gives for a path under Prefabs/: an asset outside
        /// every scene, which the host fills with components; Instantiate makes its copies.</summary>
        public static GameObject AddPrefab(string path)
        {
            GameObject prefab = new GameObject(System.IO.Path.GetFileName(path), false) { asset = true };
            Resources.prefabs[path] = prefab;
            return prefab;
        }

        /// <summary>Starts the game afresh: everything from an earlier run is destroyed, the
        /// RuntimeInitializeOnLoadMethod methods run, then the first scene loads.</summary>
        public static void Boot(string firstScene)
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);
            roots.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Physics.Reset();
            errors.Clear();
            pendingScene = null;
            frame = 0;
            Time.Reset();
            foreach (Type type in typeof(StandIn).Assembly.GetTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null)
                        Invoke(method, null, null);
            LoadScene(firstScene);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void Wait(float seconds)
        {
            Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        /// <summary>Finds an object, inactive ones too, by a path of names from a root.</summary>
        public static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject root in roots)
                if (root.name == rootName && !root.destroyed)
                {
                    if (slash < 0)
                        return root;
                    Transform found = root.transform.Find(path.Substring(slash + 1));
                    if (found != null)
                        return found.gameObject;
                }
            return null;
        }

        /// <summary>Sends a message to every active script, as the engine does with
        /// OnApplicationFocus and OnApplicationPause.</summary>
        public static void Broadcast(string methodName, object value)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in root.transform.Walk())
                    Deliver(go, methodName, value);
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        static void Frame()
        {
            frame++;
            Time.Advance(FrameTime);
            if (Time.timeScale > 0f)
            {
                Physics.Step(Time.deltaTime);
                Resume(c => c.waitFixed && c.yieldFrame < frame);
            }
            foreach (Component c in LiveComponents())
                if (c.live && !c.started)
                {
                    c.started = true;
                    Call(c, "Start", null);
                }
            // Only Start and Update are called in this loop; the engine also calls FixedUpdate on
            // each physics step and LateUpdate after Update, and no step here sends either.
            foreach (Component c in LiveComponents())
                if (c.live && c.started)
                    Call(c, "Update", null);
            Resume(c => !c.waitFixed && c.yieldFrame < frame && (c.realtime ? Time.unscaledTime : Time.time) >= c.resumeAt - 1e-4f);
            foreach (Component c in LiveComponents())
                if (c is Animator animator && c.live)
                    animator.Advance(Time.deltaTime);
            foreach (Object obj in destroyQueue.ToArray())
                DestroyNow(obj);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        static List<Component> LiveComponents()
        {
            List<Component> live = new List<Component>();
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in root.transform.Walk())
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToArray())
                            if (c.live)
                                live.Add(c);
            return live;
        }

        static void LoadScene(string name)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.keptOnLoad)
                    DestroyNow(root);
            Console.WriteLine("scene: " + name);
            List<GameObject> before = new List<GameObject>(roots);
            building = true;
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in roots.ToArray())
                if (!before.Contains(root))
                    Refresh(root);
        }

        // Wakes and enables what has become active in the hierarchy, disables what has stopped
        // being, parents before children; Awake runs once, before the first OnEnable.
        internal static void Refresh(GameObject go)
        {
            if (building)
                return;
            foreach (Component c in go.components.ToArray())
            {
                bool active = go.activeInHierarchy;
                if (c.destroyed || active == c.live)
                    continue;
                c.live = active;
                if (active)
                {
                    if (!c.awoken)
                    {
                        c.awoken = true;
                        Call(c, "Awake", null);
                    }
                    if (c.live)
                        Call(c, "OnEnable", null);
                }
                else
                {
                    coroutines.RemoveAll(co => co.owner == c);
                    Call(c, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            // OnDestroy is never called here, neither for a single component nor for the objects
            // of a destroyed hierarchy, unlike the engine, which calls it on each destroyed script
            // that had been awoken.
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                if (component.live)
                {
                    component.live = false;
                    coroutines.RemoveAll(co => co.owner == component);
                    Call(component, "OnDisable", null);
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            go.selfActive = false;
            Refresh(go);
            foreach (GameObject part in go.transform.Walk())
            {
                part.destroyed = true;
                foreach (Component c in part.components)
                    c.destroyed = true;
            }
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        // A deep copy of the hierarchy and its components; fields that point inside the copied
        // hierarchy are pointed at the copy.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CloneObject(original, null, copies);
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (Object made in copies.Values)
                if (made is Component c && !(made is Transform))
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            field.SetValue(c, Repoint(field.GetValue(c), copies));
            Refresh(copy);
            return copy;
        }

        static GameObject CloneObject(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name, parent == null);
            copy.tag = original.tag;
            copy.selfActive = original.selfActive;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.AttachCopy(parent);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component c in original.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    // The shallow copy carries over every field, private and unserialized ones
                    // too, and List fields and arrays of value types stay shared with the
                    // original, since Repoint only replaces references to copied objects and
                    // arrays of classes; the engine copies only serialized fields and gives each
                    // copy its own lists and arrays.
                    Component made = (Component)c.ShallowCopy();
                    made.gameObject = copy;
                    made.awoken = made.live = made.started = false;
                    made.OnCopied();
                    copy.components.Add(made);
                    copies[c] = made;
                }
            foreach (Transform child in original.transform.children)
                CloneObject(child.gameObject, copy.transform, copies);
            return copy;
        }

        static object Repoint(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj && copies.TryGetValue(obj, out Object made))
                return made;
            if (value is Array array && value.GetType().GetElementType().IsClass)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Repoint(copy.GetValue(i), copies), i);
                return copy;
            }
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Resume(Predicate<Coroutine> ready)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (coroutines.Contains(co) && ready(co))
                    Advance(co);
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(co);
                return;
            }
            object wait = co.routine.Current;
            co.yieldFrame = frame;
            co.waitFixed = wait is WaitForFixedUpdate;
            co.realtime = wait is WaitForSecondsRealtime;
            // Any other yielded value, such as null, a Coroutine or an IEnumerator, resumes on the
            // next frame; the engine instead waits for a yielded Coroutine or IEnumerator to run
            // to its end.
            co.resumeAt = wait is WaitForSeconds scaled ? Time.time + scaled.seconds
                : wait is WaitForSecondsRealtime real ? Time.unscaledTime + real.seconds
                : 0f;
        }

        internal static void Send(GameObject go, string methodName, object value)
        {
            if (!go.activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in go.components.ToArray())
                received |= Call(c, methodName, value);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        // The engine's own messages (physics, taps) go only to scripts that have the method.
        internal static void Deliver(GameObject go, string methodName, object value)
        {
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                    Call(c, methodName, value);
        }

        // Calls a method of the component by name, private ones and those of base classes too.
        static bool Call(Component c, string methodName, object value)
        {
            MethodInfo method = FindMethod(c.GetType(), methodName);
            if (method == null)
                return false;
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null
                : new[] { value == null || parameters[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, parameters[0].ParameterType) };
            Invoke(method, c, args);
            return true;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
            methods[(type, name)] = found;
            return found;
        }

        static void Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal class Clip
        {
            public float length;
            public bool loop;
            public (float time, string method)[] events;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int yieldFrame;
        internal bool waitFixed, realtime;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }
}
