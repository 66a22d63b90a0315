/*
 * Detail group for an equipment box whose rarity comes from the record's amount. A repeating timer
 * refreshes the remaining free-unlock time and the gem price, which falls as that time runs out.
 * Update enables the claim button only when the player has enough gems. Claiming spends the gems,
 * generates equipment pieces for the rarity and opens the equipment box panel with them.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MotivationEquipGroup : MotivationBoxBase
    {
        ResLoader m_Loader;
        public Image imgIcon;
        private int m_Rare;
        private int m_Timer = -1;

        public override void OnOpen(BoxDataRecorder data, GameObject obj)
        {
            if(m_Loader == null)
            {
                m_Loader = ResLoader.Allocate("EquipBox");
            }
            // amount holds a zero-based index and the rarity is one more, so "0" gives rarity 1
            // and the key "Box_Name_1".
            m_Rare = int.Parse(data.amount) + 1;     
            txtType.text = TDLanguageTable.Get("Box_Name_" + m_Rare);
            imgIcon.sprite = m_Loader.FindSprite("BonusSpritesData", string.Format("icon-boxes-box{0}-big", m_Rare));
            base.OnOpen(data, obj);
            if (m_Timer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
            }
            // The handle is kept so that OnClose, or the next OnOpen, can cancel this timer before
            // another one starts.
            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnTimerTick, 1, -1);
        }

        public override void OnClose()
        {
            base.OnClose();
            if (m_Timer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
                m_Timer = -1;
            }
        }

        void OnTimerTick(int count)
        {
            txtVal.text = GetCurrentTime() > 0 ? "Free LeftTime:\n" + DateFormatHelper.FormatRemainTime(GetCurrentTime()) : string.Empty;
            m_TxtBtn.text = GetCurrentGem() > 0 ? string.Format(TDLanguageTable.Get("Main_Des_03"), GetCurrentGem()) : TDLanguageTable.Get("Collect_1");
        }

        protected override void SetInfo()
        {
            TDEquipBox boxData = TDEquipBoxTable.GetData(m_Rare);
            if (boxData != null)
            {
                txtName.text = string.Format(TDLanguageTable.Get("Box_Num"), boxData.boxNum);
            }
            OnTimerTick(0);
        }

        /// <summary>
        /// leftTime is an absolute time in milliseconds, and the result is the seconds remaining,
        /// clamped at 0. Example: a leftTime 90,000 ms ahead of now gives 90.
        /// </summary>
        private long GetCurrentTime()
        {
            long time = 0;
            if (m_Data != null && !string.IsNullOrEmpty(m_Data.leftTime))
            {
                time = long.Parse(m_Data.leftTime);
                time = (time - GameExtensions.CurrentTimeMillis()) / 1000;
                if (time<0)
                {
                    time = 0;
                }
            }
            return time;
        }

        /// <summary>
        /// The price is the full unlock cost minus one gem per elapsed minute, where elapsed time
        /// is unlockTime minus the seconds left. Example: unlockDiamond 30, unlockTime 1800 and 600
        /// seconds left give 30 - 20 = 10.
        /// </summary>
        private int GetCurrentGem()
        {
            TDEquipBox boxData = TDEquipBoxTable.GetData(m_Rare);
            if (boxData != null)
            {
                return boxData.unlockDiamond - (int)((boxData.unlockTime - GetCurrentTime()) / 60f);
            }
            return 0;
        }

        void Update()
        {
            btnClaim.interactable = GameData.data.GetGems() >= GetCurrentGem();
        }

        protected override void OnClaim()
        {
            // AddGems with a negative amount spends gems; the claim goes ahead only if it returns
            // true.
            if (PlayerInfoMgr.AddGems(-GetCurrentGem()))
            {
                List<TDEquipment> rewards = GameData.data.equipData.GenRewardPiece(m_Rare);
                if (rewards.Count>0)
                {
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.EquipBoxPanel,rewards);
                }
                base.OnClaim();
            }
        }

     
    }
}
