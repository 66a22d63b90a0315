/*
 * Floating unlock button placed next to the current map node on the compass chart. It prices the
 * next map and, on click, spends that many coins to switch level. The compass panel positions and
 * fills it through SetLevel, and a click does nothing until that has set map data. After a
 * successful purchase the compass panel is hidden with its animation.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;


namespace SydaTia.Game
{
    public class CompassUnlockPage : MonoBehaviour
    {
        [SerializeField]
        private Text m_PriceText;
        [SerializeField]
        private Button m_BtnBgUnlock;
        [SerializeField]
        private Button m_BtnUnlock;
        [SerializeField]
        private GameObject m_left;
        [SerializeField]
        private GameObject m_right;
        private TDMap m_Data;
        private CompassPanel m_Panel;

        private void Start()
        {
            m_BtnUnlock.onClick.AddListener(OnClickUnlock);
            m_BtnBgUnlock.onClick.AddListener(OnClickUnlock);
            TSingleton<EventSystem>.S.Register(EventID.OnCoinsAdd, OnCoinsAdd);
        }

        private void OnDestroy()
        {
            m_BtnUnlock.onClick.RemoveAllListeners();
            m_BtnBgUnlock.onClick.RemoveAllListeners();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoinsAdd, OnCoinsAdd);
        }

        void OnClickUnlock()
        {
            if (m_Data == null)
            {
                return;
            }
            // A negative amount spends the cost. The level switch, the analytics event and the
            // panel hide happen only when AddCoins returns true.
            if (PlayerInfoMgr.AddCoins(-GetCost()))
            {
                TSingleton<LevelMgr>.S.SwitchLevel();
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("UpgradeLevel", (DataClassHandler<GameData>.data.nowLevel + 1).ToString());

                var panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.CompassPanel);
                if (panel != null)
                {
                    (panel as AbstractAnimPanel).HideSelfWithAnim();
                }
            }
        }

        public void SetLevel(CompassPanel panel,int level)
        {
            if (level > TDMapTable.count)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                transform.localPosition = panel.GetLevel(DataClassHandler<GameData>.data.nowLevel).transform.localPosition + new Vector3(0, 120, 0);

                // The page is first placed 120 above the node so its world X can be tested. Below
                // X 988 the page moves 160 to the node's right and shows m_left; otherwise it
                // moves 160 to the left and shows m_right.
                var isRight = false;
                if (transform.position.x < 988)
                {
                    isRight = true;
                }
                transform.localPosition = panel.GetLevel(DataClassHandler<GameData>.data.nowLevel).transform.localPosition + new Vector3(isRight?160:-160, 120, 0);
                m_left.SetActive(isRight);
                m_right.SetActive(!isRight);
                transform.localScale = Vector3.one;
                // Moved last among its siblings so it draws over the level nodes.
                gameObject.transform.SetAsLastSibling();
                m_Data = TDMapTable.GetData(level);
                m_PriceText.text = BigIntToShortHelper.BigToShortString(GetCost(), BigIntToShortHelper.ShortType.ShortLine);
            }
        }
        private void OnCoinsAdd(int key, params object[] param)
        {

        }

        BigInteger GetCost()
        {
            var cost = new BigInteger(m_Data.unlock);
            // The skill value for id 1037 is taken as a percent off. With a value of 20, percent
            // is 0.8, then 80 after scaling, so an unlock of 1000 costs 1000 * 80 / 100 = 800. The
            // int cast drops any fraction of the percent.
            var percent = (100 - float.Parse(TSingleton<SkillMgr>.S.GetValueById(1037).ToString())) / 100f;
            percent *= 100;
            cost = cost * (int)percent / 100;
            return cost;
        }
    }
}
