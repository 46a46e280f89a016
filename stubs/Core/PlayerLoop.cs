// Stand-in for Unity's engine (UnityEngine): the player loop that the host drives. It sends the lifecycle
// messages (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) by name,
// runs coroutines, steps the 2D physics, destroys objects and loads scenes. Not a Unity API: the host calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static double fixedAccumulator;
        private static string pendingScene;

        /// <summary>While true (the host builds a scene), nothing is awakened; EndBuild wakes the scene.</summary>
        public static bool Building { get; private set; }

        /// <summary>The host's scene builder: called with a scene name when a scene loads.</summary>
        public static Action<string> SceneBuilder { get; set; }

        internal static void RequestScene(string name) => pendingScene = name;

        public static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject root in roots.ToList())
            {
                foreach (GameObject g in Walk(root.transform)) yield return g;
            }
        }

        public static IEnumerable<GameObject> Walk(Transform t)
        {
            yield return t.gameObject;
            foreach (Transform c in t.children.ToList())
            {
                foreach (GameObject g in Walk(c)) yield return g;
            }
        }

        /// <summary>Destroys everything, keeps nothing across loads, and sets the clock back: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            roots.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingScene = null;
            fixedAccumulator = 0;
            Time.timeScale = 1;
            Time.time = 0;
            Time.frameCount = 0;
            Physics2D.Reset();
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject g in roots.Where(r => !r.keepOnLoad).ToList()) DestroyNow(g);
            SceneManager.activeScene = new Scene(name);
            Building = true;
            try
            {
                SceneBuilder?.Invoke(name);
            }
            finally
            {
                Building = false;
            }
            foreach (GameObject g in roots.ToList())
            {
                if (g.activeInHierarchy) Activate(g);
            }
            ProcessDestroys();
        }

        public static void Frame(float dt)
        {
            // What the host's input destroyed between frames is gone before this frame's scripts.
            ProcessDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            InputSystem.InputFeed.BeginFrame();
            float scaled = dt * Time.timeScale;
            Time.deltaTime = scaled;
            Time.time += scaled;

            foreach (Behaviour b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                object r = Send(b, "Start");
                if (r is IEnumerator e) StartCoroutine((MonoBehaviour)b, e);
            }

            fixedAccumulator += scaled;
            // No cap applies to how many fixed steps one frame runs here; Unity limits the time
            // fed to them by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                ResumeCoroutines(c => c.wait is WaitForFixedUpdate);
                ProcessDestroys();
                Time.deltaTime = scaled;
            }

            SendAll("Update");
            ResumeCoroutines(c => c.ReadyInUpdate());
            SendAll("LateUpdate");
            // These resume right after LateUpdate with nothing rendered, where Unity resumes them
            // after the frame is drawn.
            ResumeCoroutines(c => c.wait is WaitForEndOfFrame);
            ProcessDestroys();
            Time.frameCount++;
        }

        private static IEnumerable<Behaviour> Behaviours()
        {
            return AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void SendAll(string message)
        {
            foreach (Behaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, message);
            }
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the named message on a behaviour if its type has one; an exception is printed and swallowed.</summary>
        public static object Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour)) return null;
            MethodInfo m = FindMessage(target.GetType(), message);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine($"{message} on {target.name} ({target.GetType().Name}): {ex.InnerException}");
                return null;
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!c.destroyed && go.activeInHierarchy) Send(c, message, arg);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (Building) return;
            foreach (GameObject g in Walk(go.transform).ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.destroyed || !g.activeInHierarchy) continue;
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                    if (b.enabled && !b.onEnableSent && g.activeInHierarchy)
                    {
                        b.onEnableSent = true;
                        Send(b, "OnEnable");
                    }
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            if (Building) return;
            foreach (GameObject g in Walk(go.transform).ToList())
            {
                foreach (Behaviour b in g.components.OfType<Behaviour>())
                {
                    StopOwned(b);
                    if (b.onEnableSent)
                    {
                        b.onEnableSent = false;
                        Send(b, "OnDisable");
                    }
                }
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (value && !b.onEnableSent)
            {
                b.onEnableSent = true;
                Send(b, "OnEnable");
            }
            else if (!value && b.onEnableSent)
            {
                b.onEnableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            pendingDestroys.Add((obj, Time.time + delay));
        }

        private static void ProcessDestroys()
        {
            List<(Object obj, float at)> due = pendingDestroys.Where(p => p.at <= Time.time + 1e-5f).ToList();
            foreach (var p in due) pendingDestroys.Remove(p);
            foreach (var p in due) DestroyNow(p.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                else roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform removes its whole object here, whereas Unity refuses to
                // destroy a Transform component and logs an error.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                StopOwned(b);
                if (b.onEnableSent)
                {
                    b.onEnableSent = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine == null || routine.owner != (object)owner) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        private static void StopOwned(Behaviour b)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)b)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        private static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
                if (c.frame < Time.frameCount || c.wait is WaitForEndOfFrame || c.wait is WaitForFixedUpdate)
                {
                    if (ready(c)) Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void Step(Coroutine c)
        {
            c.wait = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine($"Coroutine on {c.owner.name} ({c.owner.GetType().Name}): {ex}");
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
