/*
 * Finds and caches a per-name object that fills in an upgrade button, and defines three of them:
 * one each for carrier skills, crew members and equipment. GetUpdater resolves a class name
 * through reflection once, then serves every later request from a static map that all callers
 * share. Each updater's UpdateButtonUI first sets the shared widgets on the GamingUpgradePrefab.
 * It then reads its config row and the player's saved state for the zero-based index plus one, and
 * hands off to a private RefreshButton. That method prices the next level and decides whether the
 * confirm button can be pressed.
 */
using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class ButtonUpdater
    {
        /// <summary>
        /// Keyed by the exact name passed to GetUpdater, so two spellings of one class get two
        /// separate instances.
        /// </summary>
        protected static Dictionary<string, ButtonUpdater> m_UpdaterMap = new Dictionary<string, ButtonUpdater>();

        public static ButtonUpdater GetUpdater(string name)
        {
            ButtonUpdater updater = null;
            // A null name makes TryGetValue throw ArgumentNullException before
            // CreateButtonUpdater's empty check is reached.
            if (!m_UpdaterMap.TryGetValue(name, out updater))
            {
                updater = CreateButtonUpdater(name);
                // A null result is stored as well, so a name that failed once is not looked up
                // again and returns null on every later call.
                m_UpdaterMap.Add(name, updater);
            }
            return updater;
        }

        /// <summary>
        /// className must be resolvable by Type.GetType, which in practice means
        /// namespace-qualified, such as "SydaTia.Game.CoreUpgradeUpdater". Returns null on an
        /// empty name, an unknown type or a constructor failure.
        /// </summary>
        protected static ButtonUpdater CreateButtonUpdater(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }
            Type type = Type.GetType(className);
            if (type == null)
            {
                Ixberex.Log.e("Not Find ButtonUpdater Class:" + className);
                return null;
            }
            try
            {
                // Passing true lets a non-public parameterless constructor be used; a type that
                // does not derive from ButtonUpdater yields null through the as-cast.
                return Activator.CreateInstance(type, true) as ButtonUpdater;
            }
            catch (Exception e)
            {
                Ixberex.Log.e(e);
            }
            return null;
        }

        /// <summary>
        /// Does nothing here; each subclass calls it first and then does all of its own work.
        /// </summary>
        public virtual void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {
        }
    }

    public class CoreUpgradeUpdater : ButtonUpdater
    {
        public override void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {
            base.UpdateButtonUI(item, handler, id);

            // Turns on the price, slider and icon and turns off the equipment root, because one
            // prefab is reused across categories and may keep state from another one.
            item.priceText.gameObject.SetActive(true);
            item.equipRoot.SetActive(false);
            item.levelSlider.gameObject.SetActive(true);
            item.iconImage.gameObject.SetActive(true);
            // Passes false, where the crew and equipment updaters pass true, in line with this
            // button being checked against coins rather than gems.
            item.SetCostWithGem(false);

            // Config rows are looked up by index + 1, so button 0 shows carrier skill 1.
            TDCarrierSkill conf = TDCarrierSkillTable.GetData(id + 1);
            if (conf != null)
            {
                // The locked marker is always cleared here, and the next two lines copy its state,
                // so the unlock group and level text always show; lockedGo must be set before
                // activeSelf is read.
                item.lockedGo.SetActive(false);
                item.unlockGo.SetActive(!item.lockedGo.activeSelf);
                item.levelText.gameObject.SetActive(!item.lockedGo.activeSelf);

                CoreEffectData data = GameData.data.coreData.GetCoreEffData(conf.id);

                RefreshButton(item, conf, data);

                // A skill with no saved data is labelled Lv.1, although RefreshButton prices it at
                // level 0.
                item.levelText.text = string.Format("Lv.{0}", data == null ? 1 : data.effLvl);
                item.iconImage.sprite = item.m_Loader.FindSprite("upgradeSpritesData", conf.carrierSkillIcon);
            }
        }

        private void RefreshButton(GamingUpgradePrefab item, TDCarrierSkill conf, CoreEffectData data)
        {
            item.iconImage.material.SetFloat("_EffectAmount", 0);

            // The price uses the current level, or 0 when there is no saved data, which matches
            // the charge in CoreUpgradeHandler.
            Ixberex.BigInteger cost = FormulaCaculator.CalcFormulaVal(conf.formulald, data == null ? 0 : data.effLvl, conf.PriceFloats);

            // Skill 1038's value is taken as a percentage off; with a value of 15, percent is
            // 0.85, (int)(0.85 * 100) is 85 and a cost of 1000 becomes 1000 * 85 / 100 = 850.
            // Multiplying before dividing keeps the integer result from rounding to zero on small
            // costs.
            var percent = (100 - float.Parse(SkillMgr.S.GetValueById(1038).ToString()))/100f;
            cost = cost * (int)(percent * 100) / 100;

            // A lvlLimit of 0 or below means no cap, so such a skill never reaches Max.
            bool isMax = (conf.lvlLimit > 0 && data != null && data.effLvl >= conf.lvlLimit);
            item.btnConfirm.interactable = !isMax;

            // The slider fills as level / limit; level 3 of limit 10 gives 0.3.
            item.levelSlider.value = data == null ? 0 : ((float)data.effLvl / conf.lvlLimit);
            item.priceText.text = isMax ? TDLanguageTable.Get("Max") : string.Format("${0}", cost.BigToShortString(BigIntToShortHelper.ShortType.ShortLine, "\n"));
            var canpurchase = !isMax && (PlayerInfoMgr.playerCoins >= cost);
            // When coins are short, the button stays pressable only if the "Reward0" ad is ready
            // and the core level is at least 2, so the handler's ad fallback can be reached.
            if (!isMax && !canpurchase)
            {
                if (AdsMgr.S.GetAdInterface("Reward0").isAdReady && GameData.data.coreData.coreLvl >= 2)
                {
                }
                else
                {
	                item.btnConfirm.interactable = false;
                }
            }


            var value = int.Parse(conf.skillBaseVal) + ((data == null ? 0 : data.effLvl) * int.Parse(conf.skillAddVal));
        }
    }

    public class CrewUpgradeUpdater : ButtonUpdater
    {
        public override void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {
            base.UpdateButtonUI(item, handler, id);
            // The confirm button is reset to pressable here, and RefreshButton then sets its final
            // state.
            item.equipRoot.SetActive(false);

            item.levelSlider.gameObject.SetActive(true);
            item.iconImage.gameObject.SetActive(true);
            item.btnConfirm.interactable = true;
            item.SetCostWithGem(true);

            TDCrew conf = TDCrewTable.GetData(id + 1);
            if (conf != null)
            {
                CrewInfo data = CrewMgr.S.GetCrewInfoById(conf.id);

                // An owned crew member shows its big icon; one not yet owned shows the shadow icon
                // and the locked marker.
                item.iconImage.sprite = data != null
                    ? item.m_Loader.FindSprite("CrewSpritesData", conf.crewIcon_big)
                    : item.m_Loader.FindSprite("CrewSpritesData", conf.crewIcon_shadow);
                item.lockedGo.SetActive(data == null);
                item.unlockGo.SetActive(!item.lockedGo.activeSelf);
                item.levelText.gameObject.SetActive(!item.lockedGo.activeSelf);

                item.levelText.text = data == null ? "Lv.0" : string.Format("Lv.{0}", data.level);

                RefreshButton(item, conf, data);
            }
        }

        private void RefreshButton(GamingUpgradePrefab item, TDCrew conf, CrewInfo info)
        {
            // An unowned crew member has its price hidden and can't be bought from this button,
            // even though a cost is still computed at level 0.
            bool needUnlockShow = info == null;
            bool isMax = info == null ? false : (conf.lvlLimit > 0 && info.level >= conf.lvlLimit);
            Ixberex.BigInteger cost = FormulaCaculator.CalcFormulaVal(conf.formulald, info == null ? 0 : info.level, conf.PriceFloats);
            if (!needUnlockShow)
            {
                if (isMax)
                {
                    item.priceText.text = TDLanguageTable.Get("Max");
                }
                else
                {
                    // The gem cost is printed in full through its default string form, unlike the
                    // shortened coin price of carrier skills.
                    item.priceText.text = string.Format("{0}", cost);
                }
            }
            else
            {
                item.priceText.gameObject.SetActive(false);
            }

            // The button is pressable only when the member is owned, below max and affordable in
            // gems.
            item.btnConfirm.interactable = !isMax && PlayerInfoMgr.playerGems >= cost && !needUnlockShow;

            item.levelSlider.value = info == null ? 0 : ((float)info.level / conf.lvlLimit);

            var list = conf.SkillList;

            string text = string.Empty;

            for (int i = 0; i < list.Count; i++)
            {
                var value = info == null ? (Ixberex.BigInteger)0 : info.GetSkillValue(list[i]);
                text += string.Format(TDLanguageTable.Get(TDEffectTable.GetData(list[i]).text), conf.SkillBaseList[i],
                    value);
                if (i < list.Count - 1)
                {
                    text += "\n";
                }
            }
        }
    }

    public class ItemUpgradeUpdater : ButtonUpdater
    {
        public override void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {
            base.UpdateButtonUI(item, handler, id);
            // Equipment buttons show the equipment root and hide the slider and generic icon
            // instead.
            item.equipRoot.SetActive(true);

            item.levelSlider.gameObject.SetActive(false);
            item.iconImage.gameObject.SetActive(false);
            item.SetCostWithGem(true);

            EquipInfo data = EquipMgr.S.GetEquipInfoById(id + 1);

            // When no EquipInfo exists for the index, only the widget switches above are applied
            // and the rest of the prefab keeps whatever it showed before.
            if (data != null)
            {
                item.lockedGo.SetActive(false);
                item.unlockGo.SetActive(!item.lockedGo.activeSelf);
                item.levelText.gameObject.SetActive(!item.lockedGo.activeSelf);
                // Level 0 equipment gets a fixed background sprite; higher levels pick the
                // background by the config's equipQua.
                item.equipBg.sprite = data.level != 0 ? item.m_Loader.FindSprite("EquipmentSpritesData", string.Format("ui-XBL-button-item-bg-{0}", data.Data().equipQua)) : item.m_Loader.FindSprite("EquipmentSpritesData", string.Format("ui-XBL-button-item-7"));
                item.usedGo.SetActive(data.isEquiped);
                item.equipIcon.sprite = item.m_Loader.FindSprite("EquipmentSpritesData", data.Data().equipIcon);
                // The icon's _EffectAmount is 1 at level 0 and 0 once the item has a level.
                item.equipIcon.material.SetFloat("_EffectAmount", data.level == 0 ? 1 : 0);
                item.equiplevelText.text = data.level.ToString();
                // Shows owned pieces over the pieces needed for the current level, for example
                // "3/10".
                item.equippieceText.text = string.Format("{0}/{1}", data.ownPiece,
                    EquipMgr.S.GetNeedPieceByLevel(data.level));

                RefreshButton(item, data);
            }
        }

        private void RefreshButton(GamingUpgradePrefab item, EquipInfo info)
        {
            // Unlike the carrier and crew buttons, equipment is priced at level + 1, matching
            // ItemUpgradeHandler.
            Ixberex.BigInteger cost = FormulaCaculator.CalcFormulaVal(info.Data().formulald, info.level + 1,
                info.Data().PriceFloats);
            item.priceText.text = cost.ToString();
            // An upgrade needs both enough gems and enough pieces for the current level.
            item.btnConfirm.interactable = (GameData.data.GetGems() >= cost &&
                                            info.ownPiece >= EquipMgr.S.GetNeedPieceByLevel(info.level));
        }
    }
}
