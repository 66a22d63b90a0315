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
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();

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
            object result;
            try
            {
                result = m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(b, routine);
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
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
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

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine, IEnumerator enumerator)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.m_Owner == owner && !c.m_Done && (c == routine || (enumerator != null && c.m_Routine == enumerator)))
                {
                    Stop(c);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.m_Owner == owner)
                {
                    Stop(c);
                }
            }
        }

        private static void Stop(Coroutine c)
        {
            c.m_Done = true;
            c.m_Stack.Clear();
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        private static void Advance(Coroutine c)
        {
            c.m_WaitSeconds = -1f;
            c.m_WaitFor = null;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    c.m_Done = true;
                    return;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(c);
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                c.m_WaitFrame = Time.frameCount;
                if (current is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    c.m_WaitSeconds = wait.m_Seconds;
                    return;
                }
                if (current is Coroutine other)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }
                    c.m_WaitFor = other;
                }
                return;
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
                if (c.m_WaitFor != null)
                {
                    if (c.m_WaitFor.m_Done)
                    {
                        Advance(c);
                    }
                }
                else if (c.m_WaitSeconds >= 0f)
                {
                    c.m_WaitSeconds -= Time.deltaTime;
                    if (c.m_WaitSeconds <= 1e-5f)
                    {
                        Advance(c);
                    }
                }
                else
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            if (t > 0f)
            {
                delayedDestroys.Add(new KeyValuePair<Object, float>(obj, t));
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void CountDownDelayedDestroys()
        {
            for (int i = 0; i < delayedDestroys.Count; i++)
            {
                KeyValuePair<Object, float> d = delayedDestroys[i];
                float left = d.Value - Time.deltaTime;
                if (left <= 1e-5f)
                {
                    Destroy(d.Key, 0f);
                    delayedDestroys.RemoveAt(i--);
                }
                else
                {
                    delayedDestroys[i] = new KeyValuePair<Object, float>(d.Key, left);
                }
            }
        }

        internal static void EndDestroyed()
        {
            for (int guard = 0; destroyQueue.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component component = obj as Component;
            if (component == null)
            {
                obj.m_Destroyed = true;
                return;
            }
            if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed: " + component.name);
                return;
            }
            MonoBehaviour b = component as MonoBehaviour;
            if (b != null)
            {
                StopAllCoroutines(b);
                if (component.m_GameObject.m_InScene)
                {
                    Disable(b);
                    if (b.m_Awoken)
                    {
                        Call(b, MethodsOf(b.GetType()).onDestroy);
                    }
                }
                behaviours.Remove(b);
            }
            component.m_GameObject.m_Components.Remove(component);
            component.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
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
            if (go.m_Destroyed)
            {
                return;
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
            delayedDestroys.Clear();
        }
    }
}
