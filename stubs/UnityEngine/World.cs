// Stand-in for the Unity engine: the scene's bookkeeping behind EngineLoop (lifecycle calls, coroutines, destruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        // Awoken, live behaviours in the order they woke.
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();

        // ---- lifecycle methods, found by reflection (most derived declaration wins) ----

        private sealed class Methods
        {
            public MethodInfo awake, onEnable, start, update, onDisable, onDestroy, onApplicationQuit;
        }

        private static readonly Dictionary<Type, Methods> s_Methods = new Dictionary<Type, Methods>();

        private static Methods MethodsOf(Type type)
        {
            Methods m;
            if (!s_Methods.TryGetValue(type, out m))
            {
                m = new Methods
                {
                    awake = Find(type, "Awake"),
                    onEnable = Find(type, "OnEnable"),
                    start = Find(type, "Start"),
                    update = Find(type, "Update"),
                    onDisable = Find(type, "OnDisable"),
                    onDestroy = Find(type, "OnDestroy"),
                    onApplicationQuit = Find(type, "OnApplicationQuit"),
                };
                s_Methods[type] = m;
            }
            return m;
        }

        private static MethodInfo Find(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        // Calls a lifecycle method; an exception is logged and the loop goes on, as in Unity.
        private static void Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void AwakeAndEnable(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                behaviours.Add(b);
                Call(b, MethodsOf(b.GetType()).awake);
            }
            if (b.m_Enabled && !b.m_EnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_EnableCalled = true;
                Call(b, MethodsOf(b.GetType()).onEnable);
            }
        }

        private static void Disable(MonoBehaviour b)
        {
            if (b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Call(b, MethodsOf(b.GetType()).onDisable);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || b.m_Destroyed || !b.m_GameObject.m_InScene || !b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_Enabled)
            {
                AwakeAndEnable(b);
            }
            else
            {
                Disable(b);
            }
        }

        // After a change of activeSelf or parent: wakes/enables or disables the subtree as needed.
        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (!go.m_InScene || go.m_Destroyed)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now == wasActive)
            {
                return;
            }
            if (now)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.m_Destroyed && go.activeInHierarchy)
                {
                    AwakeAndEnable(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.m_Destroyed)
                {
                    StopAllCoroutines(b);
                    Disable(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Deactivate(child.m_GameObject);
                }
            }
        }

        // ---- frame ----

        internal static void StartAndUpdate()
        {
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    // An IEnumerator Start is invoked here but its body never runs, since nothing
                    // steps the iterator it returns; Unity runs such a Start as a coroutine.
                    Call(b, MethodsOf(b.GetType()).start);
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled)
                {
                    Call(b, MethodsOf(b.GetType()).update);
                }
            }
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.m_Destroyed)
                {
                    Call(b, MethodsOf(b.GetType()).onApplicationQuit);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_Destroyed || !owner.m_GameObject.m_InScene || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.m_Owner == owner)
                {
                    c.m_Done = true;
                }
            }
        }

        // Runs the coroutine to its next yield; a WaitForSeconds makes it wait that long, anything else a frame.
        private static void Advance(Coroutine c)
        {
            c.m_WaitFrame = Time.frameCount;
            c.m_WaitSeconds = -1f;
            bool moved;
            try
            {
                moved = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                moved = false;
            }
            // Apart from WaitForSeconds, every yielded value, a nested Coroutine too, resumes on
            // the next frame in this stub; Unity waits for a yielded Coroutine to finish.
            if (!moved)
            {
                c.m_Done = true;
            }
            else if (c.m_Routine.Current is WaitForSeconds wait)
            {
                c.m_WaitSeconds = wait.m_Seconds;
            }
        }

        internal static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.m_Done || c.m_WaitFrame >= Time.frameCount)
                {
                    continue;
                }
                if (c.m_WaitSeconds >= 0f)
                {
                    c.m_WaitSeconds -= Time.deltaTime;
                    if (c.m_WaitSeconds > 1e-5f)
                    {
                        continue;
                    }
                }
                Advance(c);
            }
            coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            // A component passed here throws an invalid cast in this stub; Unity's Destroy also
            // takes a component and removes only that component.
            GameObject go = (GameObject)obj;
            if (go != null && !destroyQueue.Contains(go))
            {
                destroyQueue.Add(go);
            }
        }

        internal static void EndDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                GameObject[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (GameObject go in batch)
                {
                    DestroyNow(go);
                }
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            if (go.m_InScene)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && !b.m_Destroyed)
                        {
                            StopAllCoroutines(b);
                            if (b.m_Awoken)
                            {
                                Call(b, MethodsOf(b.GetType()).onDestroy);
                            }
                        }
                    }
                }
            }
            Transform t = go.m_Transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            roots.Remove(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null)
                    {
                        StopAllCoroutines(b);
                        behaviours.Remove(b);
                    }
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, list);
            }
        }

        internal static void Clear()
        {
            for (int guard = 0; roots.Count > 0 && guard < 10; guard++)
            {
                foreach (GameObject go in roots.ToArray())
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in roots.ToArray())
            {
                go.m_Destroyed = true;
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
        }
    }
}
