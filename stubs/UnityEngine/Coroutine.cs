// Stand-in for the Unity engine: UnityEngine.Coroutine and WaitForSeconds.
using System.Collections;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_WaitFrame;
        internal float m_WaitSeconds = -1f;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }
}
