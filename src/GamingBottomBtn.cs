/*
 * Bottom menu button for the gaming screen. Init sets its title to its GameObject name in upper
 * case, sets its icon, hides the red dot, and opens its through-button in the given type. It then
 * starts that button's checker on the given event plus the bottom-choose event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamingBottomBtn : MonoBehaviour
    {
        [SerializeField]
        private Text m_TitleText;

        [SerializeField]
        private Image m_IconImage;

        [SerializeField]
        private RedPoint m_RedPoint;

        [SerializeField]
        private Button m_BgButton;

        [SerializeField]
        private GamingThroughBtn m_ThroughButton;

        public Button Button { get { return m_BgButton;} }
        public GamingThroughBtn ThroughButton { get { return m_ThroughButton; } }

        public void Init(Sprite iconImage, GamingThroughBtn.ThroughType type, EventID eventId, GamingThroughBtn.ThroughChecker checker, GamingThroughBtn.PriceChecker pchecker)
        {
            m_TitleText.text = gameObject.name.ToUpper();
            m_IconImage.sprite = iconImage;
            m_RedPoint.gameObject.SetActive(false);
            m_ThroughButton.Open(type);
            m_ThroughButton.StartChecker(eventId, EventID.OnChooseGameBottom, checker, pchecker);
        }
    }
}
