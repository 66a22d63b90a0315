/*
 * One row of the crew, boat or item list. GamingScrollGroup binds it to an UpgradeHandler, an
 * index and a loader, and all drawing is handed to a ButtonUpdater chosen from the handler's item
 * config. While enabled, the row redraws on coin and gem changes. Its upgrade and icon buttons
 * pass the row index to the handler and then redraw.
 */
using SydaTia.Game.Ext;
using Ixberex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Crew,Boat等滚动列表的元素物体
    /// </summary>
    public class GamingUpgradePrefab : UListItemView
    {
        public Image iconImage;
        public Slider levelSlider;
        public Button btnConfirm;
        public Text priceText;
        public Text levelText;
        public GameObject lockedGo;
        public GameObject unlockGo;
        public GameObject gemImage;

        public GameObject equipRoot;
        public Text equiplevelText;
        public Text equippieceText;
        public GameObject usedGo;
        public Image equipIcon;
        public Image equipBg;
        public Button[] iconBtn;

        public ResLoader m_Loader;
        protected UpgradeHandler m_Handler;
        protected ButtonUpdater m_Updater;
        protected int m_Index;

        /// <summary>
        /// Registration is paired with OnDisable, so a re-enabled row does not stack listeners and
        /// a disabled row gets no currency events.
        /// </summary>
        protected virtual void OnEnable()
        {
            EventSystem.S.Register(EventID.OnCoinsAdd, OnOutSideChange);
            EventSystem.S.Register(EventID.OnGemAdd, OnOutSideChange);
            btnConfirm.onClick.AddListener(OnClickUpgrade);
            for (int i = 0; i < iconBtn.Length; i++)
            {
                iconBtn[i].onClick.AddListener(OnClickIcon);
            }
        }

        protected virtual void OnDisable()
        {
            EventSystem.S.UnRegister(EventID.OnCoinsAdd, OnOutSideChange);
            EventSystem.S.UnRegister(EventID.OnGemAdd, OnOutSideChange);
            btnConfirm.onClick.RemoveAllListeners();
            for (int i = 0; i < iconBtn.Length; i++)
            {
                iconBtn[i].onClick.RemoveListener(OnClickIcon);
            }
        }

        public void SetUpgradeHandler(UpgradeHandler handler, int index, ResLoader loader)
        {
            m_Index = index;
            m_Handler = handler;
            m_Loader = loader;
            // The updater comes from handler.itemConf.buttonUpdater; until this runs, m_Updater is
            // null and UpdateUI does nothing.
            m_Updater = ButtonUpdater.GetUpdater(handler.itemConf.buttonUpdater);
            // equipIcon takes the GreyMat material, loaded through the loader shared by the list.
            equipIcon.material = m_Loader.LoadSync("GreyMat") as Material;

            UpdateUI();
        }

        private void OnOutSideChange(int key, params object[] param)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            if (m_Updater == null)
            {
                return;
            }
            m_Updater.UpdateButtonUI(this, m_Handler, m_Index);
        }

        /// <summary>
        /// Virtual so derived rows can replace the click action; a click made before a handler is
        /// bound is ignored.
        /// </summary>
        protected virtual void OnClickUpgrade()
        {
            if (m_Handler == null)
            {
                return;
            }
            m_Handler.OnUpgradeClick(m_Index);
            UpdateUI();
        }

        protected virtual void OnClickIcon()
        {
            if (m_Handler == null)
            {
                return;
            }
            m_Handler.OnIconClick(m_Index);
            UpdateUI();
        }

        /// <summary>
        /// 设置升级花费是否为金币
        /// </summary>
        public void SetCostWithGem(bool showGem)
        {
            // The price text is always shown; only the gem icon follows showGem.
            priceText.gameObject.SetActive(true);
            gemImage.gameObject.SetActive(showGem);

            RectTransform priceRect = priceText.GetComponent<RectTransform>();
        }
    }
}
