// Stand-in for the Unity engine (not rebuilt): the player loop, scene loading, time and coroutines.
// Engine is the stand-in's own door for the host, which does Unity's part: it is not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static int frame;

        public static string ActiveScene { get; private set; } = "";

        /// <summary>What the scene holds, built when it is activated: scenes are not written.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>One frame: Start, Update, one step of each coroutine, OnGUI, scene activation.</summary>
        public static void RunFrame()
        {
            frame++;
            float now = (float)clock.Elapsed.TotalSeconds;
            Time.deltaTime = now - Time.time;
            Time.time = now;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Send("Update");
            foreach (Coroutine coroutine in coroutines.ToList())
                if (coroutine.lastStep < frame) coroutine.Step();
            coroutines.RemoveAll(c => c.done);
            GUILayout.Boxes.Clear();
            Send("OnGUI");
            foreach (AsyncOperation load in loads.ToList())
            {
                if (!load.allowSceneActivation) continue;
                // Activation comes on the frame after it is allowed.
                if (!load.ready)
                {
                    load.ready = true;
                    continue;
                }
                loads.Remove(load);
                foreach (GameObject go in GameObject.all.ToList())
                    if (go.transform.parent == null && !go.keptOnLoad) Object.Destroy(go);
                ActiveScene = load.scene;
                scenes[load.scene]();
                load.progress = 1;
                load.isDone = true;
            }
        }

        public static void SendApplicationPause(bool pause) { Send("OnApplicationPause", pause); }

        public static void SendApplicationFocus(bool focus) { Send("OnApplicationFocus", focus); }

        /// <summary>What the native side's UnitySendMessage does: a message with a string to the object of that name.</summary>
        public static void SendMessage(string objectName, string method, string value)
        {
            GameObject target = GameObject.all.FirstOrDefault(go => go.name == objectName && go.activeInHierarchy);
            foreach (MonoBehaviour behaviour in target?.components.OfType<MonoBehaviour>().ToList() ?? new List<MonoBehaviour>())
                behaviour.Send(method, value);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Behaviours()) behaviour.Send(message, args);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// A step runs the routine to its next wait; a yielded IEnumerator runs to its end first. It
    /// stops when its behaviour is destroyed, or with a logged exception.
    /// </summary>
    public class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        object waitingOn;
        float resumeAt;
        internal int lastStep;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        internal void Step()
        {
            lastStep = Engine.frame;
            if (!owner) routines.Clear();
            else if (waitingOn is WaitForSeconds ? Time.time < resumeAt
                : waitingOn is Coroutine coroutine ? !coroutine.done
                : waitingOn is AsyncOperation operation && !operation.isDone) return;
            try
            {
                while (routines.Count > 0)
                {
                    IEnumerator top = routines.Peek();
                    if (!top.MoveNext()) routines.Pop();
                    else if (top.Current is IEnumerator inner) routines.Push(inner);
                    else
                    {
                        waitingOn = top.Current;
                        if (waitingOn is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                routines.Clear();
            }
            done = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool ready;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        /// <summary>Progress reaches 0.9 at once; the scene comes the frame after activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation { scene = sceneName, progress = 0.9f };
            Engine.loads.Add(load);
            return load;
        }
    }
}
