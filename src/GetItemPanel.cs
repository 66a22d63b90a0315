/*
 * Shows a list of sign-in rewards passed in on open, taking one pooled reward tile per entry and
 * placing it under the reward root. The player collects them directly, or after a rewarded ad that
 * doubles the list. Granting works as a queue: each GetReward call grants the head of m_rewards
 * and removes it. For gem and coin rewards it keeps going until the list is empty, and then the
 * panel hides. A mask panel opens with this panel and closes once hiding finishes.
 */
using DG.Tweening;
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GetItemPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Transform m_RewardRoot;
        [SerializeField]
        private Transform m_LightImage;
        [SerializeField]
        private ParticleSystem m_LightPs;
        [SerializeField]
        private Button m_GetButton;
        [SerializeField]
        private Button m_ADButton;

        /// <summary>
        /// Allocated in OnUIInit and handed to every reward tile so it can load its icon sprite.
        /// </summary>
        private ResLoader m_Loader;
        private List<SignReward> m_rewards;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_Loader = ResLoader.Allocate("GetItemPanel");
            m_GetButton.onClick.AddListener(OnClickGet);
            m_ADButton.onClick.AddListener(OnClickAD);
            // Spins the light image a full turn every 3 seconds, looping forever (-1).
            m_LightImage.DORotate(new Vector3(0, 0, 360), 3, RotateMode.FastBeyond360).SetLoops(-1);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            if(args != null && args.Length > 0)
            {
                // args[0] must be a List<SignReward>. The panel keeps this same list and removes
                // entries from it as they are granted.
                m_rewards = (List<SignReward>)args[0];
                for (int i = 0; i < m_rewards.Count; i++)
                {
                    GameObject item = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("RewardItemPrefeb");
                    item.transform.SetParent(m_RewardRoot);
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    item.AddMissingComponent<RewardItemPrefeb>().SetData(m_Loader, m_rewards[i]);
                }
                

            }
           
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_GetButton.onClick.RemoveAllListeners();
            m_ADButton.onClick.RemoveAllListeners();
            // Walks backwards because Recycle may move a child out of m_RewardRoot, which would
            // shift the indexes a forward loop depends on.
            for (int i = m_RewardRoot.childCount - 1; i >= 0; i--)
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_RewardRoot.GetChild(i).gameObject);
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseDependPanel<EngineUI>(EngineUI.MaskPanel);
            CloseSelfPanel();

        }

        void OnClickClose()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        void OnClickGet()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            // The hide starts before granting. The grant chain may call HideSelfWithAnim again
            // once the list is empty.
            HideSelfWithAnim();
            GetReward();
        }

        void OnClickAD()
        {
            // Returns early when the panel was opened without a reward list, so there is nothing
            // to double.
            if (m_rewards == null)
            {
                return;
            }
            //展示广告
            AdDisplayer.Builder()
             .SetOnAdShowResultCallback(OnAdFinishedEvent)
             .SetForceShow(true)
             .SetPlacementID("SignDoubleReward")
             .Show("GetItemPanel");

        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Prepends a copy, so every reward appears twice: 2 rewards become 4, then granting
            // starts at the head. The list is doubled once: the ad button is then disabled.
            if (isShowSuccess && isRewardSuccess)
            {
                m_ADButton.interactable = false;
                List<SignReward> rewards = new List<SignReward>(m_rewards.ToArray());
                m_rewards.InsertRange(0, rewards);
                Debug.LogError(m_rewards.Count);
                GetReward();
            }
        }

        /// <summary>
        /// Grants the head entry, and continues through CheckReward only for gem or coin IDs.
        /// Example: [coin, gem] grants both, then CheckReward finds the list empty and hides the
        /// panel. [other, coin] grants only "other" and leaves the coin queued.
        /// </summary>
        void GetReward()
        {
            if(m_rewards!=null && m_rewards.Count > 0)
            {
                m_rewards[0].GetReward();
                int rewardId = m_rewards[0].rewardId;
                m_rewards.Remove(m_rewards[0]);
                if (rewardId == SignSystem.GEM_REWARD_ID ||rewardId ==SignSystem.COIN_REWARD_ID)
                {
                    CheckReward();
                }
            }
        }

        void GetAllReward()
        {
            if (m_rewards != null && m_rewards.Count > 0)
            {
                m_rewards[0].GetReward();
                m_rewards.Remove(m_rewards[0]);
            }
        }

        public void CheckReward()
        {
            if (m_rewards.Count == 0)
            {
                HideSelfWithAnim();
            }
            else
            {
                GetReward();
            }
        }
    }
}
