// Stand-in for Unity's UI module: UnityEngine.UI.ScrollRect (a scroll position kept in step with its
// vertical scrollbar; nothing is laid out or drawn).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private Scrollbar m_VerticalScrollbar;

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
        }

        /// <summary>
        /// 0 is the bottom, 1 the top: the vertical scrollbar's value.
        /// </summary>
        public float verticalNormalizedPosition
        {
            get { return m_VerticalScrollbar.value; }
            set { m_VerticalScrollbar.value = value; }
        }
    }
}
