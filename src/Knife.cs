using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's knife, resting at the boat (this object's position). A tap below the water
    /// line (y &lt; 0) throws its tip (Nood) straight to the tapped point in THROW_TIME; on the way
    /// every fish under water whose model is within its m_Width of the tip's path is hit. After a
    /// catch, or at the tapped point, the tip comes back in BACK_TIME. Taps while it is out are
    /// ignored.
    /// </summary>
    public class Knife : MonoBehaviour
    {
        private const float THROW_TIME = 0.03f;
        private const float BACK_TIME = 0.25f;

        private enum KnifeState
        {
            Idle,
            Throwing,
            Returning,
        }

        private Transform m_Nood;

        private KnifeState m_State = KnifeState.Idle;
        private Vector3 m_StartPos;
        private Vector3 m_TargetPos;
        private float m_Timer;

        public Transform Nood { get { return m_Nood; } }

        private void Awake()
        {
            m_Nood = new GameObject("Nood").transform;
            m_Nood.SetParent(transform);
            m_Nood.localPosition = Vector3.zero;
        }

        private void Update()
        {
            if (m_State == KnifeState.Idle && Input.GetMouseButtonDown(0))
            {
                Vector3 tap = Input.mousePosition;
                if (tap.y < 0)
                {
                    m_State = KnifeState.Throwing;
                    m_Timer = 0;
                    m_StartPos = transform.position;
                    m_TargetPos = new Vector3(tap.x, tap.y, m_StartPos.z);
                }
            }

            Vector3 before = m_Nood.position;
            bool canHit = m_State == KnifeState.Throwing;
            bool turnBack = false;
            float dt = Time.deltaTime;
            if (m_State == KnifeState.Throwing)
            {
                m_Timer += dt;
                float t = Mathf.Clamp01(m_Timer / THROW_TIME);
                m_Nood.position = Vector3.Lerp(m_StartPos, m_TargetPos, t);
                turnBack = t >= 1;
            }
            else if (m_State == KnifeState.Returning)
            {
                m_Timer += dt;
                float t = Mathf.Clamp01(m_Timer / BACK_TIME);
                m_Nood.position = Vector3.Lerp(m_StartPos, transform.position, t);
                if (t >= 1)
                {
                    m_Nood.localPosition = Vector3.zero;
                    m_State = KnifeState.Idle;
                }
            }

            Vector3 after = m_Nood.position;
            Fish[] fishs = TMonoSingleton<FishMgr>.S.Fishs.ToArray();
            for (int i = 0; i < fishs.Length; i++)
            {
                if (fishs[i].CheckKnife(this, before, after, canHit))
                    turnBack = true;
            }

            if (turnBack && m_State == KnifeState.Throwing)
            {
                m_State = KnifeState.Returning;
                m_Timer = 0;
                m_StartPos = after;
            }
        }
    }
}
