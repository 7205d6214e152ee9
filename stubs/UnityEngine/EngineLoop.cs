// Stand-in for the Unity engine's frame loop, scene loading and click delivery: a plain
// replacement, not the engine. The host program registers the scenes and drives the frames.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Seconds of game time that each frame adds.</summary>
        public static float FrameStep = 0.02f;
        public static double Time { get; private set; }
        public static bool QuitRequested;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly FrameContext Context = new FrameContext();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The objects of the current scene, in creation order.</summary>
        public static IReadOnlyList<GameObject> SceneObjects => Objects;

        /// <summary>True on the thread that runs the frames, where the engine's API may be called.</summary>
        internal static bool OnMainThread => SynchronizationContext.Current == Context;

        /// <summary>Empties the scene and starts game time and the ad service afresh.</summary>
        public static void Reset()
        {
            ClearScene();
            Context.Clear();
            SceneManagement.SceneManager.Reset();
            Time = 0;
            QuitRequested = false;
            Advertisements.Advertisement.Reset();
        }

        /// <summary>
        /// One frame: awaited continuations, then Awake, Start and Update of every behaviour active
        /// in the hierarchy, in creation order, then the coroutines; a requested scene loads last.
        /// </summary>
        public static void RunFrame()
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            Time += FrameStep;
            Context.Drain();
            foreach (Behaviour b in ActiveBehaviours().Where(b => !b.Awoken).ToList())
            {
                b.Awoken = true;
                Call(b, "Awake");
            }
            foreach (Behaviour b in ActiveBehaviours().Where(b => b.Awoken && !b.Started).ToList())
            {
                b.Started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in ActiveBehaviours().Where(b => b.Started).ToList())
            {
                if (b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            foreach (Coroutine c in Coroutines.ToList())
            {
                if (!c.Owner.gameObject.activeInHierarchy) continue;
                if (c.Routine.Current is AsyncOperation op && !op.isDone) continue;
                Step(c);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>
        /// A click on the active object of that name: to its Button's onClick if the button is
        /// interactable, and to its IPointerClickHandler components. False if no such object.
        /// </summary>
        public static bool Click(string name)
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            GameObject target = GameObject.Find(name);
            if (target == null) return false;
            Run(() =>
            {
                Button button = target.GetComponent<Button>();
                if (button != null && button.interactable) button.onClick.Invoke();
                foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
                {
                    handler.OnPointerClick(new PointerEventData());
                }
            });
            return true;
        }

        internal static void ClearScene()
        {
            Objects.Clear();
            Coroutines.Clear();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { Owner = owner, Routine = routine };
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            bool more = false;
            Run(() => more = coroutine.Routine.MoveNext());
            if (!more) Coroutines.Remove(coroutine);
        }

        private static IEnumerable<Behaviour> ActiveBehaviours() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Behaviour>());

        private static void Call(Behaviour behaviour, string method)
        {
            Type type = behaviour.GetType();
            if (!Methods.TryGetValue((type, method), out MethodInfo info))
            {
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                Methods[(type, method)] = info;
            }
            if (info != null) Run(() => info.Invoke(behaviour, null));
        }

        /// <summary>An exception from a script is printed and the frame goes on.</summary>
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine((ex is TargetInvocationException t ? t.InnerException : ex).ToString());
            }
        }

        /// <summary>Resumes awaited continuations on the frame loop, as the engine does.</summary>
        private sealed class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => _queue.Enqueue((d, state));

            public void Drain()
            {
                int count = _queue.Count;
                while (count-- > 0 && _queue.TryDequeue(out var work)) Run(() => work.Item1(work.Item2));
            }

            public void Clear() => _queue.Clear();
        }
    }
}
