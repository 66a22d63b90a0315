// Stand-in for Unity's UI module: UnityEngine.UI.ScrollRect (a scroll position kept in step with its
// vertical scrollbar; nothing is laid out or drawn).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private float m_VerticalNormalizedPosition;

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
        }

        /// <summary>
        /// 0 is the bottom, 1 the top. With a vertical scrollbar the position is the scrollbar's value.
        /// </summary>
        public float verticalNormalizedPosition
        {
            get { return m_VerticalScrollbar != null ? m_VerticalScrollbar.value : m_VerticalNormalizedPosition; }
            set
            {
                m_VerticalNormalizedPosition = Mathf.Clamp01(value);
                if (m_VerticalScrollbar != null)
                {
                    m_VerticalScrollbar.value = m_VerticalNormalizedPosition;
                }
            }
        }
    }
}
