/*
 * Offline-earnings popup. OnPanelOpen takes the away minutes from args[0], caps them using skill
 * 1001, and scales them by the bonus of skills 1002 and 1035 and by the value of the most valuable
 * fish. The amount is kept in m_RewardNum for both claim paths. Get pays it once; Double shows a
 * rewarded ad and pays twice the amount only when the ad both showed and rewarded.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class OfflinePanel : AbstractAnimPanel
    {
        [SerializeField] private Text m_RewardText;
        [SerializeField] private Button m_GetReward;
        [SerializeField] private Text m_TimeText;
        [SerializeField] private Button m_DoubleReward;
        BigInteger m_RewardNum;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_GetReward.onClick.AddListener(OnClickGet);
            m_DoubleReward.onClick.AddListener(OnClickDouble);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel(EngineUI.MaskPanel);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Missing or empty args leave time at 0, which yields a zero reward.
            int time = 0;
            if (args != null && args.Length > 0)
            {
                time = (int)args[0];
            }

            // Minutes become hours for capping. For example, 300 minutes is 5 h; with skill 1001
            // at 1 the cap is 4 h, so time becomes 240 minutes.
            float hours = time / 60f;
            float maxTime = 3 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1001).ToString()); //单位为小时
            hours = Mathf.Clamp(hours, 0, maxTime);
            time = (int)(hours * 60f);

            // The multiplier returns to whole percentage points. If skills 1002 and 1035 sum to
            // 50, this gives 150/100 = 1.5, then 150. With a fish value of 10 and 240 minutes, the
            // reward is 150 × 240 × 10 = 360000.
            float percent = (100 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1002).ToString()) + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1035).ToString())) / 100f;
            percent *= 100;
            m_RewardNum = (BigInteger)((int)percent * time) * TDFishTable.GetData(TMonoSingleton<FishMgr>.S.GetMostValuableFishId()).FishVal;


            // Hours show with one decimal against the cap.
            m_TimeText.text = string.Format("You were away for over <color=#ff0000ff>{0:N1} / {1} h</color>", hours, maxTime);
            m_RewardText.text = string.Format("{0}", m_RewardNum.BigToShortString());
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_GetReward.onClick.RemoveAllListeners();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseDependPanel(EngineUI.MaskPanel);
            CloseSelfPanel();
        }
        #region UI事件

        private void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        private void GetReward(BigInteger num)
        {
            PlayerInfoMgr.AddCoins(num);
        }
        private void OnClickGet()
        {
            GetReward(m_RewardNum);
            OnClickClose();
        }
        private void OnClickDouble()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", "Double_Offline");
            AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true).SetPlacementID("ShopReward")
                .Show("OfflinePanel");
        }
        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                GetReward(m_RewardNum * 2);
                OnClickClose();
            }
        }
        #endregion
    }
}
