/*
 * Lucky wheel bonus. A spin is paid for with a stored free spin or, when none remain, with a
 * rewarded ad. The wheel background is then tweened with DOTween to land on a reward picked by
 * weighted random from the spin table. Non-zero awards add to a running total kept in player
 * prefs; landing on a zero-award slot pays the whole total out as a gem-fly event and resets it.
 * An effect above 1 starts a timed spin bonus. m_LastRewardId carries the picked reward from
 * StartWheel to WheelComplete, and a successful purchase reloads the free spin count from player
 * prefs.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

namespace SydaTia.Game
{
    public class WheelBonusItem : BaseBonusItem
    {

        [SerializeField] private Button m_BtnWheel = null;
        [SerializeField] private GameObject m_WheelBg = null;
        [SerializeField] private Text m_WheelText = null;
        [SerializeField] private Text m_RewardText = null;
        [SerializeField] private WheelNode m_NodePrefeb = null;
        [SerializeField] private Transform m_Needle = null;
        [SerializeField] private GameObject m_VideoGo = null;
        [SerializeField] private AnimationCurve m_WheelCurve = null;
        /// <summary>
        /// Free spins left; this is written back to player prefs on every use.
        /// </summary>
        public int m_LeftSpinNum = 0;
        /// <summary>
        /// Accumulated award not yet paid out. WheelComplete reloads it from player prefs before
        /// updating it.
        /// </summary>
        private int m_TotalReward = 0;
        /// <summary>
        /// Number of wheel segments. It also divides 360 to give each segment's angle, so 4 gives
        /// 90 degrees.
        /// </summary>
        public int m_RewardCount = 4;


        /// <summary>
        /// 1-based table id of the reward still to be paid, or -1 when no spin is pending.
        /// </summary>
        private int m_LastRewardId = -1;

        public override void OnInit()
        {
            TSingleton<EventSystem>.S.Register(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);
            m_BtnWheel.onClick.AddListener(OnClickWheel);
            m_LeftSpinNum = PlayerPrefs.GetInt("freespin368653", 0);
            m_TotalReward = PlayerPrefs.GetInt("wheelreward537898", 0);
            InitWheel();
            UpdateUI();
        }

        public override void OnOpen()
        {
            UpdateUI();
        }

        public override void BeforeDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(SDKEventID.OnPurchaseSuccess, OnPurchaseSuccess);
            m_BtnWheel.onClick.RemoveAllListeners();
        }

        void InitWheel()
        {
            // Integer division: a count that does not divide 360 evenly leaves a gap; for example,
            // 7 gives 51 degrees each.
            int segmentAngle = 360 / m_RewardCount;
            for (int i = 0; i < m_RewardCount; i++)
            {
                GameObject node = Instantiate(m_NodePrefeb.gameObject, m_WheelBg.transform, false);
                node.transform.localPosition = Vector3.zero;
                node.transform.localScale = Vector3.one;
                node.transform.localRotation = Quaternion.Euler(0, 0, segmentAngle * i);
                // Nodes get table ids 1 to m_RewardCount, matching the idx + 1 that StartWheel
                // stores.
                node.GetComponent<WheelNode>().SetReward(i + 1);
            }
            // Putting the needle last among its siblings makes the UI draw it after them.
            m_Needle.SetAsLastSibling();
            // The template is hidden after cloning so that only the instances show.
            m_NodePrefeb.gameObject.SetActive(false);
        }

        void UpdateUI()
        {
            m_WheelText.text = m_LeftSpinNum > 0 ? TDLanguageTable.Get("Lucky_Spin_2") : TDLanguageTable.Get("Lucky_Spin_1");
            m_RewardText.text = m_TotalReward.ToString();
            m_VideoGo.SetActive(m_LeftSpinNum <= 0);
        }

        void OnClickWheel()
        {
            // With no free spins left, the spin starts only in the ad callback, and only if the ad
            // reports both a show and a reward.
            if (m_LeftSpinNum <= 0)
            {
                AdDisplayer.Builder()
                     .SetOnAdShowResultCallback(OnAdFinishedEvent)
                     .SetForceShow(true)
                     .SetPlacementID("ShopReward")
                     .Show("ShopPanel");
            }
            else
            {

                m_LeftSpinNum--;
                PlayerPrefs.SetInt("freespin368653", m_LeftSpinNum);
                StartWheel();
            }
            // Sent on every click, whether a free spin was used or an ad was requested.
            TSingleton<EventSystem>.S.Send(EventID.OnWheelClicked);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", "Spin");
        }

        void StartWheel()
        {
            // The button stays hidden for the whole tween, and WheelComplete shows it again.
            m_BtnWheel.gameObject.SetActive(false);
            // Weighted pick: a random roll over the summed rates is mapped by the table to a
            // zero-based segment index.
            int idx = TDSpinTable.CalcReward(RandomHelper.Range(0, TDSpinTable.SumRate()));
            int segmentAngle = 360 / m_RewardCount;

            // 3600 * 3 = 10800 is 30 full turns, so the wheel ends at -idx * segmentAngle. This
            // cancels node idx's own rotation and brings it back to the wheel's zero angle; for
            // example, idx 2 with 4 segments targets 10620. FastBeyond360 makes DOTween turn
            // through all the full turns instead of taking the shortest path.
            m_WheelBg.transform.DORotate(new Vector3(0, 0, 3600 * 3 - idx * segmentAngle), 3.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic).OnComplete(WheelComplete);
            // Stored as a 1-based id so it matches the ids given to the nodes by SetReward.
            m_LastRewardId = idx + 1;

        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                StartWheel();
            }
            // The UI is refreshed whether or not the ad paid out.
            UpdateUI();
        }

        private void OnPurchaseSuccess(int key, params object[] param)
        {
            // The count is taken from player prefs rather than incremented, so it matches the
            // stored value.
            m_LeftSpinNum = PlayerPrefs.GetInt("freespin368653", 0);
            UpdateUI();
        }

        void WheelComplete()
        {
            m_BtnWheel.gameObject.SetActive(true);
            // Skips the payout when no spin is pending.
            if (m_LastRewardId > 0)
            {
                var reward = TDSpinTable.GetData(m_LastRewardId);
                m_TotalReward = PlayerPrefs.GetInt("wheelreward537898", 0);

                // Worked case: a total of 30 plus an award of 20 is stored as 50, and a later
                // zero-award landing flies 50 gems and stores 0.
                if (reward.award != 0)
                {
                    m_TotalReward += reward.award;
                }
                else
                {
                    var pos = transform.position;
                    TSingleton<EventSystem>.S.Send(EventID.OnGemFly, string.Format("{0}|{1}|{2}", pos.x, pos.y, pos.z), m_TotalReward, true);
                    m_TotalReward = 0;
                }
                PlayerPrefs.SetInt("wheelreward537898", m_TotalReward);
                if (reward.effect > 1)  //增幅
                {
                    // Saves the bonus rate and an end time of now plus the SPIN_BONUS_TIME
                    // constant in seconds, then starts the skill manager's bonus timer.
                    DataClassHandler<GameData>.data.SetSpinBonusRate(TDSpinTable.GetData(m_LastRewardId).effect);
                    DataClassHandler<GameData>.data.SetSpinBonusEndTime(GameExtensions.GetTimeStampAfterSec(GameExtensions.GetTimeStamp(), TDConstTable.QueryInt(ConstType.SPIN_BONUS_TIME, 0)));
                    TSingleton<SkillMgr>.S.StartSpinBonusTimer();
                    TSingleton<EventSystem>.S.Send(EventID.OnWheelFinished, TDSpinTable.GetData(m_LastRewardId).effect);
                }

                // Cleared so that a completion without a new spin skips the payout.
                m_LastRewardId = -1;
            }
            UpdateUI();
        }
    }
}
