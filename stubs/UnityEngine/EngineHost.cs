// Part of the stand-in for the Unity engine: the host side (scene list, frame loop, lifecycle calls, coroutines, scene loads, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class EngineHost
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frameCount;
        internal static double time;

        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Queue<KeyValuePair<string, AsyncOperation>> sceneLoads = new Queue<KeyValuePair<string, AsyncOperation>>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static bool quitDone;

        internal static bool QuitRequested { get; set; }

        internal static IEnumerable<GameObject> SceneObjects
        {
            get { return sceneObjects.ToArray(); }
        }

        internal static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Builds a registered scene at once.
        internal static void LoadScene(string name)
        {
            // Unity applies a LoadScene call in the next frame, not during the call; an
            // unregistered name throws KeyNotFoundException here, where Unity logs an error.
            List<GameObject> old = sceneObjects.FindAll(g => g.transform.parent == null && !g.keepOnLoad);
            DestroyNow(old);
            scenes[name]();
        }

        internal static AsyncOperation RequestScene(string name)
        {
            AsyncOperation op = new AsyncOperation();
            sceneLoads.Enqueue(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        internal static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.tapped = true;
        }

        // One frame: Start due, FixedUpdate, Update, coroutines, scene loads, end-of-frame destroys.
        internal static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            time += deltaTime;
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
                if (!b.destroyed && b.awoken && !b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once per Frame here, whatever deltaTime is, while Unity
            // runs it zero or more times per frame to keep a fixed step.
            foreach (MonoBehaviour b in list)
                if (Runs(b))
                    Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in list)
                if (Runs(b))
                    Send(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy))
                    co.done = true;
                if (!co.done && Ready(co))
                    Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            LoadPendingScene();
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed)
                    continue;
                if (obj is GameObject)
                    DestroyNow(new List<GameObject> { (GameObject)obj });
                else if (obj is Component)
                    DestroyComponent((Component)obj);
                else
                    obj.destroyed = true;
            }
            Input.tapped = false;
        }

        // Destroys every object, as at a real quit.
        internal static void Quit()
        {
            if (quitDone)
                return;
            quitDone = true;
            QuitRequested = true;
            DestroyNow(sceneObjects.FindAll(g => g.transform.parent == null));
            coroutines.Clear();
        }

        internal static void LogException(Exception e)
        {
            Exception ex = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            // Only the first line of the message and of the stack trace is printed, unlike the
            // full trace in Unity's console.
            Console.WriteLine("[Exception] " + ex.GetType().Name + ": " + FirstLine(ex.Message) + " " + FirstLine(ex.StackTrace));
        }

        private static string FirstLine(string s)
        {
            return s == null ? "" : s.Split('\n')[0].Trim();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.started && b.gameObject.activeInHierarchy;
        }

        // Calls a lifecycle method by name (private ones too), if the type has it.
        internal static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            Dictionary<string, MethodInfo> found;
            if (!messages.TryGetValue(type, out found))
            {
                found = new Dictionary<string, MethodInfo>();
                // Only these six messages are ever sent; OnEnable, LateUpdate and the other Unity
                // messages never run in this stub.
                foreach (string n in new[] { "Awake", "Start", "Update", "FixedUpdate", "OnDisable", "OnDestroy" })
                    for (Type t = type; t != typeof(MonoBehaviour) && !found.ContainsKey(n); t = t.BaseType)
                    {
                        MethodInfo m = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (m != null && !m.IsAbstract)
                            found[n] = m;
                    }
                messages[type] = found;
            }
            MethodInfo method;
            if (!found.TryGetValue(message, out method))
                return;
            try
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void AddToScene(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
            {
                go.inScene = true;
                sceneObjects.Add(go);
                foreach (Component c in go.components)
                    if (c is MonoBehaviour)
                        behaviours.Add((MonoBehaviour)c);
            }
            if (root.activeInHierarchy)
                Awaken(root);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
                return;
            behaviours.Add(b);
            if (c.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        // Called after go's own active flag changed its activeInHierarchy.
        // Switched off, its coroutines end in the next Frame.
        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (active)
                Awaken(go);
        }

        private static void Awaken(GameObject go)
        {
            if (!go.activeSelf)
                return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (Transform t in go.transform.children.ToArray())
                Awaken(t.gameObject);
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            if (go.destroyed || all.Contains(go))
                return;
            all.Add(go);
            foreach (Transform t in go.transform.children)
                Collect(t.gameObject, all);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        // OnDisable for every active behaviour, then OnDestroy for every awoken one, then gone.
        private static void DestroyNow(List<GameObject> roots)
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject r in roots)
                Collect(r, all);
            List<GameObject> active = all.FindAll(g => g.activeInHierarchy);
            foreach (GameObject g in active)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
                        Send((MonoBehaviour)c, "OnDisable");
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
                        Send((MonoBehaviour)c, "OnDestroy");
                foreach (Component c in g.components)
                    c.destroyed = true;
                g.destroyed = true;
                sceneObjects.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
                foreach (Coroutine co in coroutines)
                    if (co.owner.gameObject == g)
                        co.done = true;
            }
            foreach (GameObject r in roots)
                if (r.transform.parent != null)
                    r.transform.parent.children.Remove(r.transform);
        }

        // A transform goes only with its GameObject.
        private static void DestroyComponent(Component c)
        {
            // A Transform is ignored silently here, whereas Unity logs an error for it.
            if (c is Transform)
                return;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken)
            {
                if (b.gameObject.activeInHierarchy)
                    Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            if (b != null)
            {
                b.StopAllCoroutines();
                behaviours.Remove(b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        private static void LoadPendingScene()
        {
            if (sceneLoads.Count == 0)
                return;
            AsyncOperation op = sceneLoads.Peek().Value;
            // Every queued load takes exactly two Frames, one left at 0.9 progress and one that
            // builds the scene, and only one request is served per Frame; in Unity the time
            // depends on the load.
            if (op.progressValue < 0.9f)
            {
                op.progressValue = 0.9f;
                return;
            }
            string name = sceneLoads.Dequeue().Key;
            LoadScene(name);
            op.doneFrame = frameCount;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine("[Error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static bool Ready(Coroutine co)
        {
            if (frameCount <= co.waitFrame)
                return false;
            if (co.wait is WaitForSeconds)
                return time + 1e-4 >= co.resumeAt;
            if (co.wait is AsyncOperation)
                return ((AsyncOperation)co.wait).isDone;
            return true;
        }

        // Runs the coroutine up to its next yield.
        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                co.done = true;
                return;
            }
            if (co.done)
                return;
            if (!more)
            {
                co.done = true;
                return;
            }
            co.wait = co.routine.Current;
            co.waitFrame = frameCount;
            if (co.wait is WaitForSeconds)
                co.resumeAt = time + ((WaitForSeconds)co.wait).seconds;
        }

        // Instantiate: a deep copy of the hierarchy; references inside it point to the copies.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            AddToScene(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.activeSelfField = src.activeSelf;
            go.tag = src.tag;
            Transform t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localScale = src.transform.localScale;
            t.localRotation = src.transform.localRotation;
            if (parent != null)
                t.SetParent(parent, false);
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.components)
                if (!(c is Transform))
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = go;
                    go.components.Add(n);
                    map[c] = n;
                }
            foreach (Transform child in src.transform.children)
                CopyTree(child.gameObject, t, map);
            return go;
        }

        // Script fields: the public ones (what Unity serialises); engine components: all their state.
        private static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Script fields that are private but marked SerializeField are skipped, though
                    // Unity copies them on Instantiate.
                    if (t.Assembly != typeof(Object).Assembly && (!f.IsPublic || f.IsInitOnly))
                        continue;
                    object v = f.GetValue(src);
                    // A UnityEvent field gets a new empty event, so persistent listeners of the
                    // original are lost, whereas Unity's Instantiate copies them.
                    if (v is UnityEventBase)
                        v = Activator.CreateInstance(v.GetType());
                    else if (v is IList && v.GetType().IsGenericType)
                    {
                        IList list = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in (IList)v)
                            list.Add(Remap(e, map));
                        v = list;
                    }
                    else
                        v = Remap(v, map);
                    // Arrays, which are not generic types, and instances of plain serialisable
                    // classes are shared with the original instead of copied, where Unity gives
                    // the copy its own; only generic lists are rebuilt.
                    f.SetValue(dst, v);
                }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object m;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out m))
                return m;
            return v;
        }
    }
}
