/*
 * Detail group for a coin box or a gem box. A coin box shows its amount and pays it out on claim.
 * A gem box shows an ad-marked button and pays the gems only after a rewarded ad succeeds; the
 * record's amount is passed to the ad as the reward ID and read back in the callback.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game {
    public class MotivationBoxGroup : MotivationBoxBase {
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Image m_ImgAd;

        private BoxTypeEnum m_Type;

        public override void OnOpen(BoxDataRecorder data, GameObject obj) {
            // m_Type must be set before base.OnOpen, because that call runs SetInfo, which reads
            // it.
            m_Type = (BoxTypeEnum)data.type;
            m_BtnClose.onClick.AddListener(ExtraClose);
            base.OnOpen(data, obj);
        }

        public override void OnClose() {
            if (gameObject.activeSelf) {
                // Closing a coin box that is still in the box list pays it out, so dismissing the
                // panel still grants the coins.
                if (m_Type == BoxTypeEnum.Coin && GameData.data.boxData.GetBoxes().Contains(m_Data)) {
                    OnClaim();
                }
                m_BtnClose.onClick.RemoveListener(ExtraClose);
            }
            base.OnClose();
            m_ImgAd.gameObject.SetActive(false);
            if (m_TxtBtn != null) {
                m_TxtBtn.alignment = TextAnchor.MiddleCenter;
            }
        }

        /// <summary>
        /// The close button removes a gem box without an ad or any gems, because it calls the base
        /// claim and skips the override that shows the ad.
        /// </summary>
        private void ExtraClose() {
            if (m_Type == BoxTypeEnum.Gem) {
                base.OnClaim();
            }
        }

        protected override void SetInfo() {
            switch (m_Type) {
                case BoxTypeEnum.Coin:
                    txtType.text = TDLanguageTable.Get("Coins_Des");
                    m_TxtBtn.alignment = TextAnchor.MiddleCenter;
                    m_ImgAd.gameObject.SetActive(false);
                    txtName.text = TDLanguageTable.Get("Main_Des_02");
                    // amount is a string; it is turned into a BigInteger and shown with a leading
                    // dollar sign.
                    txtVal.text = string.Format("${0}", new BigInteger(m_Data.amount));
                    m_TxtBtn.text = TDLanguageTable.Get("Collect_1");
                    break;
                case BoxTypeEnum.Gem:
                    txtType.text = TDLanguageTable.Get("Gems");
                    m_TxtBtn.alignment = TextAnchor.LowerCenter;
                    m_ImgAd.gameObject.SetActive(true);
                    txtName.text = string.Empty;
                    txtVal.text = TDLanguageTable.Get("Main_Des_01");
                    m_TxtBtn.text = TDLanguageTable.Get("Watch_Ad_Title");
                    break;
            }
        }

        protected override void OnClaim() {
            switch (m_Type) {
                case BoxTypeEnum.Coin:
                    PlayerInfoMgr.AddCoins(new BigInteger(m_Data.amount));
                    break;
                case BoxTypeEnum.Gem:
                    AdDisplayer
                        .Builder()
                        .SetOnAdShowResultCallback(OnAdFinishedEvent)
                        .SetRewardID(m_Data.amount)
                        .SetForceShow(true)
                        .SetPlacementID("ShopReward")
                        .Show("MotivationBox");
                    // Returns before base.OnClaim, so the box stays in the list until the ad
                    // callback reports success.
                    return;
            }
            base.OnClaim();
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID) {
            if (isShowSuccess && isRewardSuccess) {
                PlayerInfoMgr.AddGems(new BigInteger(rewardID));
                base.OnClaim();
            }
        }


    }
}
