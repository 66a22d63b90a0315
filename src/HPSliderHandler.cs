using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// A boss's hp bar: follows its target above it and shows hp over the maximum.
    /// </summary>
    public class HPSliderHandler : MonoBehaviour
    {
        [SerializeField]
        private Slider m_Slider;
        [SerializeField]
        private Vector3 m_Offset = new Vector3(0, 1.2f, 0);

        private Transform m_Target;
        private double m_MaxHp;
        private bool m_IsBound;

        public bool isBound
        {
            get { return m_IsBound; }
        }

        /// <summary>
        /// A null target unbinds the bar.
        /// </summary>
        public void Bind(Transform target, double maxHp)
        {
            m_Target = target;
            m_MaxHp = maxHp;
            m_IsBound = target != null;
            m_Slider.value = 1;
            Follow();
        }

        public void Refesh(double hp)
        {
            m_Slider.value = (float)(hp / m_MaxHp);
        }

        private void Update()
        {
            Follow();
        }

        private void Follow()
        {
            if (m_Target != null)
            {
                transform.position = m_Target.position + m_Offset;
            }
        }
    }
}
