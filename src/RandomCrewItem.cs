/*
 * Gem-paid random crew hire. While any crew in the table is still unowned, a click charges the
 * crew manager's current hire cost and grants a random crew. UpdateUI recolours the card, swaps
 * the lock sprite and toggles the button depending on whether the gem balance covers the cost. It
 * also hides the whole card once every crew is owned. While the panel is open the card refreshes
 * on gem-added events, registering in OnOpen and unregistering in OnClose.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Ixberex;

namespace SydaTia.Game
{
    public class RandomCrewItem : BaseBonusItem
    {
        [SerializeField] private Button m_Button = null;
        [SerializeField] private Image m_BgImage = null;
        [SerializeField] private Image m_FrontImage = null;
        [SerializeField] private Image m_LockImage = null;
        [SerializeField] private Text m_CostText = null;
        [SerializeField] private Text[] m_CrewText = null;
        private ResLoader m_Loader;

        public override void OnInit()
        {
            m_Loader = ResLoader.Allocate("RandonCrew");
            m_Button.onClick.AddListener(OnClickCrew);
            UpdateUI(0);
        }

        public override void OnOpen()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnGemAdd, UpdateUI);
            UpdateUI(0);
        }

        public override void OnClose()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGemAdd, UpdateUI);
        }

        public override void BeforeDestroy()
        {
            m_Button.onClick.RemoveAllListeners();
        }

        void OnClickCrew()
        {
            // Hiring is only attempted while the number of owned crews is below the number of crew
            // table rows.
            if (TSingleton<CrewMgr>.S.GetOwnCrews().Count < TDCrewTable.count)
            {
                // The charge and the crew grant go together: if AddGems refuses the charge, no
                // crew is granted and the UI is not refreshed.
                if (PlayerInfoMgr.AddGems(-TSingleton<CrewMgr>.S.GetCrewHireCost()))
                {
                    TSingleton<CrewMgr>.S.GetRandomCrew();
                    UpdateUI(0);
                }
            }
        }

        /// <summary>
        /// The signature matches the event system's handler so this method can be registered for
        /// gem-added events. The key and params are ignored, and calls from this class pass 0.
        /// </summary>
        void UpdateUI(int key,params object[] param)
        {
            int cost = TSingleton<CrewMgr>.S.GetCrewHireCost();
            m_CostText.text = cost.ToString();


            // When affordable, the card uses the first colour set, the open lock sprite, white
            // labels and an enabled button. The else branch uses the second colour set, the closed
            // lock, grey labels and a disabled button.
            if (DataClassHandler<GameData>.data.GetGems()>= cost)
            {
                m_BgImage.color = new Color(0.41960785f, 0.011764706f, 0.6313726f);
                m_FrontImage.color = new Color(0.5529412f, 0.21176471f, 0.84313726f);
                m_LockImage.sprite = GameExtensions.FindSprite(m_Loader,"upgradeSpritesData", "ui-icon-lock-open");
                for (int i = 0; i < m_CrewText.Length; i++)
                {
                    m_CrewText[i].color = Color.white;
                }
                m_Button.interactable = true;
            }
            else
            {
                m_BgImage.color = new Color(0.6784314f,0.7176471f,0.8666667f);
                m_FrontImage.color = new Color(0.7764706f,0.81960785f,0.972549f);
                m_LockImage.sprite = GameExtensions.FindSprite(m_Loader, "upgradeSpritesData", "ui-icon-lock");
                for (int i = 0; i < m_CrewText.Length; i++)
                {
                    m_CrewText[i].color = new Color(0.568f,0.568f, 0.568f, 1f);
                }
                m_Button.interactable = false;
            }

            // This check runs after styling, so once every crew is owned the card is deactivated
            // whatever the gem balance.
            if (TSingleton<CrewMgr>.S.GetOwnCrews().Count>= TDCrewTable.count)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
