// Stand-in for the Unity engine: its player loop, the stand-in's own small entry. The host program
// builds scenes (BuildScene), steps frames and quits; Unity's rules are kept small.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal Coroutine() { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator enumerator;
            public string method;
            public Coroutine handle = new Coroutine();
            public double resumeAt;
            public int resumeFrame;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
        static readonly List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool loading;
        internal static double time;
        static int frame;
        static string pendingScene;

        /// <summary>The host's scene builder: makes the named scene's objects and wires their fields.</summary>
        public static Action<string> BuildScene;

        /// <summary>The file PlayerPrefs live in; null keeps them in memory only.</summary>
        public static string PrefsPath { set { PlayerPrefs.Open(value); } }

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static Component[] Components(GameObject go)
        {
            return go.components.FindAll(c => !c.destroyed).ToArray();
        }

        /// <summary>Tears every object down (OnDisable), builds the scene again and activates it.</summary>
        public static void Load(string scene)
        {
            pendingScene = null;
            // Unity calls OnDestroy on every object a level load removes; here the old objects get
            // only OnDisable and are then marked destroyed.
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) Deactivate(go);
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            loading = true;
            try
            {
                if (BuildScene != null) BuildScene(scene);
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.activeInHierarchy) SetActivity(go, true);
            }
        }

        /// <summary>One frame: Start, Update, coroutines and Invoke in scaled time, then destroys and scene loads.</summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb) behaviours.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (Live(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (Live(mb) && mb.started) Call(mb, "Update", null, false);
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner) r.done = true;
                if (!r.done && frame >= r.resumeFrame && time >= r.resumeAt - 1e-6) Advance(r);
            }
            routines.RemoveAll(r => r.done);
            foreach (var call in invokes.ToArray())
            {
                if (time >= call.Item3 - 1e-6)
                {
                    invokes.Remove(call);
                    if (call.Item1) Call(call.Item1, call.Item2, null, false);
                }
            }
            foreach (var pending in destroys.ToArray())
            {
                if (time >= pending.Item2 - 1e-6)
                {
                    destroys.Remove(pending);
                    DestroyNow(pending.Item1);
                }
            }
            if (pendingScene != null) Load(pendingScene);
        }

        /// <summary>Runs frames of the given length for that many unscaled seconds.</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step) Step(step);
        }

        /// <summary>Every behaviour gets OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnApplicationQuit", null, false);
                }
            }
        }

        internal static void RequestLoad(string scene)
        {
            pendingScene = scene;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.onEnabled && mb.gameObject.activeInHierarchy;
        }

        internal static void SetActivity(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed || go.activeInHierarchy != active) continue;
                if (active) Activate(mb);
                else Deactivate(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy == active) SetActivity(child.gameObject, active);
            }
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.onEnabled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable", null, false);
            }
        }

        /// <summary>Marks the object gone, then calls OnDisable down its tree if it was active.</summary>
        static void Deactivate(GameObject go)
        {
            bool was = go.activeInHierarchy;
            go.destroyed = true;
            if (was) SetActivity(go, false);
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            if (!mb.gameObject.activeInHierarchy)
            {
                StopRoutines(r => r.owner == mb);
            }
            Call(mb, "OnDisable", null, false);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(Tuple.Create(obj, time + t));
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity's Destroy; a behaviour only gets
        /// OnDisable through Deactivate.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                Deactivate(go);
                go.transform.SetParent(null);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Deactivate(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void ScheduleInvoke(MonoBehaviour owner, string method, float seconds)
        {
            invokes.Add(Tuple.Create(owner, method, time + seconds));
        }

        /// <summary>Runs the routine to its first yield at once.</summary>
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator enumerator, string method)
        {
            var r = new Routine { owner = owner, enumerator = enumerator, method = method };
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        internal static void StopRoutines(Predicate<Routine> match)
        {
            foreach (Routine r in routines)
            {
                if (match(r)) r.done = true;
            }
        }

        static void Advance(Routine r)
        {
            try
            {
                if (!r.enumerator.MoveNext())
                {
                    r.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                r.done = true;
                Report(e);
                return;
            }
            r.resumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds waits one frame here, so yielding a
            // nested coroutine or WaitForEndOfFrame does not wait for it to finish as it would in
            // Unity.
            r.resumeAt = r.enumerator.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters) found = m;
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a method by name, private ones too, as Unity calls its messages; an exception is logged
        /// and the frame goes on.
        /// </summary>
        internal static bool Call(MonoBehaviour mb, string name, object value, bool withValue)
        {
            MethodInfo m = withValue && value != null ? Method(mb.GetType(), name, 1) : null;
            object[] args = null;
            if (m != null)
            {
                Type type = m.GetParameters()[0].ParameterType;
                if (!type.IsInstanceOfType(value))
                {
                    value = type.IsEnum ? Enum.Parse(type, value.ToString(), true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
                args = new[] { value };
            }
            else
            {
                m = Method(mb.GetType(), name, 0);
            }
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartRoutine(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        static void Report(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }
}
