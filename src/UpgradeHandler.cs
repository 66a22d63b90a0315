/*
 * Handles clicks on the upgrade and icon parts of the upgrade buttons for carrier skills, crew and
 * equipment. Each override calls the base first to play the click sound, then maps the zero-based
 * index to id index + 1. Carrier skills are paid in coins with the same skill-1038 discount the
 * button shows, and fall back to a rewarded ad when coins are short. Crew and equipment are paid
 * in gems. The cost formulas must stay in step with the matching ButtonUpdater subclasses, or the
 * shown price and the charge will differ.
 */
using Ixberex;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SydaTia.Game
{
    public class CoreUpgradeHandler : UpgradeHandler
    {
        private TDCarrierSkill m_DataConf;

        public override void OnIconClick(int index)
        {
            base.OnIconClick(index);
            // Opens the crew panel in carrier mode with the core effect data for index + 1, which
            // may be null.
            UIMgr.S.OpenPanel(UIID.CrewPanel, (int)CrewUnlockType.CARRIER, GameData.data.coreData.GetCoreEffData(index + 1));
        }

        public override void OnUpgradeClick(int index)
        {
            base.OnUpgradeClick(index);

            // Kept in a field because ShowUpgradeAd runs later from the confirm panel's callback
            // and needs to know which skill to reward.
            m_DataConf = TDCarrierSkillTable.GetData(index + 1);
            if (m_DataConf != null)
            {
                CoreEffectData effData = GameData.data.coreData.GetCoreEffData(m_DataConf.id);

                Ixberex.BigInteger cost = FormulaCaculator.CalcFormulaVal(m_DataConf.formulald, effData == null ? 0 : effData.effLvl, m_DataConf.PriceFloats);
                // Skill 1038's discount, as the button shows it.
                var percent = (100 - float.Parse(SkillMgr.S.GetValueById(1038).ToString()))/100f;
                cost = cost * (int)(percent * 100) / 100;

                // The level is added only when AddCoins reports success.
                if (PlayerInfoMgr.AddCoins(-1 * cost))
                {
                    AddLevel(m_DataConf.id.ToString());
                    UIMgr.S.OpenTopPanel(UIID.SkillInfoPanel, null, (int)CrewUnlockType.CARRIER, m_DataConf);
                }
                else
                {
                    // A saved flag above 0 skips the confirm panel and shows the ad at once;
                    // otherwise AdConfirmPanel opens and its callback is wired to ShowUpgradeAd.
                    if(PlayerPrefs.GetInt("UpgradeNoAdPopUp3365123", 0) > 0)
                        ShowUpgradeAd();
                    else
                    {
                        UIMgr.S.OpenPanel(UIID.AdConfirmPanel);
                        var panel = UIMgr.S.FindPanel(UIID.AdConfirmPanel);
                        if (panel != null)
                        {
                            (panel as AdConfirmPanel).adCallback = ShowUpgradeAd;
                        }    
                    }
                }
            }
        }

        /// <summary>
        /// Levels up only when the ad both showed and granted its reward. rewardID carries the
        /// skill id set in ShowUpgradeAd.
        /// </summary>
        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                AddLevel(rewardID);
            }
        }

        /// <summary>
        /// Used for both coin and ad upgrades: it sends the level-up effect event, logs analytics,
        /// raises the level, then announces OnCoreItemLevelUp. The id must be numeric, or int.Parse
        /// throws.
        /// </summary>
        private void AddLevel(string id)
        {
            EventSystem.S.Send(EventID.ShowLevelUpEft);
            DataAnalysisMgr.S.CustomEvent("UpgradeCarrierSkill", id);
            GameData.data.coreData.AddCoreEffLvl(int.Parse(id));
            Ixberex.EventSystem.S.Send(EventID.OnCoreItemLevelUp);
        }

        private void ShowUpgradeAd()
        {
            // Does nothing if no upgrade click has yet stored a skill row.
            if (m_DataConf != null)
            {
                AdDisplayer.Builder()
                    .SetOnAdShowResultCallback(OnAdFinishedEvent)
                    .SetRewardID(m_DataConf.id.ToString())
                    .SetForceShow(true)
                    .SetPlacementID("ShopReward")
                    .Show("UpgradePanel");
            }
        }
    }

    public class CrewUpgradeHandler : UpgradeHandler
    {
        public override void OnIconClick(int index)
        {
            base.OnIconClick(index);

            CrewInfo info = CrewMgr.S.GetCrewInfoById(index + 1);

            // The crew panel opens only for members the player already has.
            if (info != null)
            {
                UIMgr.S.OpenPanel(UIID.CrewPanel, (int)CrewUnlockType.EQUIP, CrewMgr.S.GetCrewInfoById(index + 1));
            }
        }

        public override void OnUpgradeClick(int index)
        {
            base.OnUpgradeClick(index);
            TDCrew conf = TDCrewTable.GetData(index + 1);

            if (conf != null)
            {
                CrewInfo info = CrewMgr.S.GetCrewInfoById(conf.id);
                // An unowned member is priced at level 0, as CrewUpgradeUpdater shows it.
                Ixberex.BigInteger cost = FormulaCaculator.CalcFormulaVal(conf.formulald, info == null ? 0 : info.level, conf.PriceFloats);

                if (PlayerInfoMgr.AddGems(-1 * cost))
                {
                    // A paid click on an unowned member calls GetCrewById instead of upgrading,
                    // with no analytics event or info panel.
                    if (info == null)
                    {
                        CrewMgr.S.GetCrewById(conf.id);
                    }
                    else
                    {
                        info.Upgrade(1);
                        DataAnalysisMgr.S.CustomEvent("UpgradeCrew", info.id.ToString());
                        UIMgr.S.OpenTopPanel(UIID.SkillInfoPanel, null, (int)CrewUnlockType.EQUIP, info);
                    }
                }
            }
        }
    }
   
    public class ItemUpgradeHandler : UpgradeHandler
    {
        private EquipInfo m_DataConf;

        public override void OnIconClick(int index)
        {
            base.OnIconClick(index);

            UIMgr.S.OpenPanel(UIID.EquipPanel, EquipMgr.S.GetEquipInfoById(index + 1));
        }

        public override void OnUpgradeClick(int index)
        {
            base.OnUpgradeClick(index);

            m_DataConf = EquipMgr.S.GetEquipInfoById(index + 1);
            // Priced at level + 1, the same formula as ItemUpgradeUpdater.
            Ixberex.BigInteger cost = FormulaCaculator.CalcFormulaVal(m_DataConf.Data().formulald, m_DataConf.level + 1, m_DataConf.Data().PriceFloats);

            if (PlayerInfoMgr.AddGems(-cost))
            {
                EquipMgr.S.EquipLevelUp(m_DataConf);
            }
        }
    }

    /// <summary>
    /// Base for the category handlers. It plays the default click sound on both clicks and holds a
    /// TDUpgradeKey row set through SetConf and read through itemConf.
    /// </summary>
    public class UpgradeHandler
    {
        protected TDUpgradeKey m_Conf;

        public TDUpgradeKey itemConf
        {
            get { return m_Conf; }
        }

        public void SetConf(TDUpgradeKey conf)
        {
            m_Conf = conf;
        }

        public virtual void OnUpgradeClick(int index)
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
        }

        public virtual void OnIconClick(int index)
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
        }

    }
}
