/*
 * Drives the shop, the upgrade list with its quick-buy buttons, UpgradePanel, CrewPanel and
 * EquipPanel through scripted clicks, then checks purses, crew, boat and equipment levels. Each
 * test starts the game and funds the player through PlayerInfoMgr, or sets levels directly on
 * data, CrewMgr or EquipMgr, before clicking by scene path. Row and Clickable shorten the paths
 * and button checks. Prices are pinned as exact numbers that recur across tests: with no crew, a
 * hire costs 10 gems, the first boat row 50 coins and the next boat 2000 coins.
 */
using SydaTia.Game;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 8-13 of shared/JOBS.md (shop, upgrade list, quick buy, UpgradePanel, crew, equipment)
    /// and the rules they rest on.
    /// </summary>
    public class UpgradeJobTests : GameTest
    {
        /// <summary>
        /// Path of the first row in the gaming panel's upgrade list. Tests append a child name such
        /// as btnConfirm, priceText or iconBtn0.
        /// </summary>
        const string Row = "GamingPanel/m_ScrollGroup/m_ListView/m_Content/GamingUpgradePrefab[0]/";

        /// <summary>
        /// Goes through the decimal text because gems are a BigInteger. int.Parse throws if the
        /// value is past int range.
        /// </summary>
        static int Gems { get { return int.Parse(PlayerInfoMgr.playerGems.ToString()); } }

        static bool Clickable(string path)
        {
            Button b = Example.Program.Find(path).GetComponent<Button>();
            // A button counts as clickable only when it is both active in the hierarchy and
            // interactable, since a hidden button can still be interactable.
            return b.gameObject.activeInHierarchy && b.interactable;
        }

        [Fact]
        public void ShopGrantsOnlyPaidPurchasesSellsBoostsBoxesGiftAndCrew()
        {
            StartGame();
            Run("click GamingPanel/m_BtnShop");
            Assert.Equal(("Golden time", "Golden fish for a while"), (TextOf("BonusPanel/BoostsItem/m_Items0/m_TitleText"), TextOf("BonusPanel/BoostsItem/m_Items0/m_DescText")));
            string[] buys = { "GemsItem/m_Purchases0/m_BuyButton", "LegendBoxItem/m_BuyBtn", "SpecialOfferItem/m_BuyBtn" };
            foreach (string b in buys)
                Run("click BonusPanel/" + b);
            Assert.Equal(0, Gems);
            AppStore.StoreService.SetAnswerForTest(true);
            foreach (string b in buys)
            {
                int before = Gems;
                Run("click BonusPanel/" + b);
                Assert.True(Gems > before);
            }
            int gems = Gems;
            Run("click BonusPanel/BoostsItem/m_Items0/m_BoostButton", "click BonusPanel/BoostsItem/m_Items1/m_BoostButton",
                "click BonusPanel/BoostsItem/m_Items2/m_BoostButton", "click BonusPanel/BoxItem/m_Boxes0/m_BuyButton",
                "click BonusPanel/RandomCrewItem/m_Button");
            Assert.False(Clickable("GamingPanel/m_BtnMap"));
            Assert.True(PlayerInfoMgr.playerCoins > 0);
            Assert.True(FishMgr.S.IsBossing);
            Assert.True(IsOpen(UIID.EquipBoxPanel));
            Assert.Single(data.crewData.Crews());
            Assert.Equal(gems - 15 - 50 - 10, Gems);

            // The daily gift isn't clickable right after opening; it becomes clickable after a
            // wait of 1, and claiming it gives 6 to 8 gems.
            Assert.False(Clickable("BonusPanel/DailyGiftItem/m_DailyButton"));
            Run("wait 1", "click BonusPanel/DailyGiftItem/m_DailyButton", "wait 2");
            Assert.InRange(Gems - (gems - 75), 6, 8);
            Run("click BonusPanel/m_BtnClose", "wait 1", "click GamingPanel/m_BtnShop");
            Assert.False(Clickable("BonusPanel/DailyGiftItem/m_DailyButton"));
            // Moves the last gift time back 24 hours in milliseconds. The open panel turns the
            // button back on within 1.1 without being reopened.
            data.SetLastGiftTime((long.Parse(GameExtensions.GetTimeStamp()) - 24 * 3600 * 1000L).ToString());
            Run("wait 1.1");
            Assert.True(Clickable("BonusPanel/DailyGiftItem/m_DailyButton"));
        }

        /// <summary>
        /// The crew row spends gems and shows the skill panel, which closes by itself within 4. The
        /// boat row spends exactly 50 coins. An item with 2 pieces levels to 1.
        /// </summary>
        [Fact]
        public void UpgradeListRaisesCrewBoatAndItemRowsWithAdFallbackAndShowsSlots()
        {
            StartGame();
            data.crewData.AddCrewById(1);
            PlayerInfoMgr.AddGems(100);
            Run("click GamingPanel/Crew/m_BgButton", "click " + Row + "btnConfirm");
            Assert.Equal(2, CrewMgr.S.GetCrewInfoById(1).level);
            Assert.True(Gems < 100);
            Assert.True(IsOpen(UIID.SkillInfoPanel));
            Run("wait 4");
            Assert.False(IsOpen(UIID.SkillInfoPanel));

            PlayerInfoMgr.AddCoins(50);
            Run("click GamingPanel/Boat/m_BgButton", "click " + Row + "btnConfirm");
            Assert.Equal(1, data.coreData.GetCoreEffData(1).effLvl);
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
            // With coreLvl set to 2 and no coins left, the boat row goes through the ad confirm
            // panel instead of charging, and still raises the effect to 2.
            data.coreData.coreLvl = 2;
            Run("click GamingPanel/Boat/m_BgButton", "click " + Row + "btnConfirm", "click AdConfirmPanel/m_BtnOk");
            Assert.Equal(2, data.coreData.GetCoreEffData(1).effLvl);
            Assert.Equal("Lv.2", TextOf(Row + "levelText"));

            EquipMgr.S.GetEquipInfoById(1).ownPiece = 2;
            Run("click GamingPanel/Item/m_BgButton", "click " + Row + "btnConfirm");
            EquipInfo item = EquipMgr.S.GetEquipInfoById(1);
            Assert.Equal(1, item.level);
            // The item's level appears in equip slot 0 only after it is equipped.
            EquipMgr.S.SwitchEquip(item);
            Assert.Equal("Lv.1", TextOf("GamingPanel/m_ScrollGroup/m_EquipRoot/m_Equips0/m_HasRoot/m_LevelText"));
        }

        /// <summary>
        /// Quick buy hires for exactly the 10-gem base hire cost and buys the next boat for exactly
        /// 2000 coins, leaving both purses at 0.
        /// </summary>
        [Fact]
        public void QuickBuyHiresCrewAndBuysNextBoat()
        {
            StartGame();
            PlayerInfoMgr.AddGems(10);
            Run("click GamingPanel/Crew/m_ThroughButton/m_BgButton");
            Assert.Single(data.crewData.Crews());
            Assert.Equal(0, Gems);
            Assert.True(IsOpen(UIID.CrewPanel));
            PlayerInfoMgr.AddCoins(2000);
            Run("click GamingPanel/Boat/m_ThroughButton/m_BgButton");
            Assert.Equal(1, data.coreData.coreLvl);
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
        }

        /// <summary>
        /// Crew 4 is added before StartGame so its discount applies from the start. 50 becomes $47
        /// and 2000 becomes 1880, both 0.94 of the prices other tests pay, and the charge matches
        /// the shown price to the coin.
        /// </summary>
        [Fact]
        public void CrewPriceDiscountsAreChargedAsShown()
        {
            data.crewData.AddCrewById(4);
            StartGame();
            PlayerInfoMgr.AddCoins(48);
            Run("click GamingPanel/Boat/m_BgButton");
            Assert.Equal("$47", TextOf(Row + "priceText"));
            Run("click " + Row + "btnConfirm");
            Assert.Equal("1", PlayerInfoMgr.playerCoins.ToString());
            PlayerInfoMgr.AddCoins(1879);
            Run("click GamingPanel/GamingPanel_CrewGroup/m_CrewBtn", "click UpgradePanel/ToggleBoat/m_ToggleButton");
            Assert.Equal("1.88\nK", TextOf("UpgradePanel/m_GroupScroll/m_BtnBreakthrough/m_PriceText"));
            Run("click UpgradePanel/m_GroupScroll/m_BtnBreakthrough/m_Button");
            Assert.Equal(1, data.coreData.coreLvl);
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
        }

        /// <summary>
        /// After a hire and the first boat breakthrough, the boat list shows exactly four rows: [3]
        /// is active and [4] is not.
        /// </summary>
        [Fact]
        public void UpgradePanelTabsBreakthroughsRowsAndItemChooseMode()
        {
            StartGame();
            PlayerInfoMgr.AddGems(10);
            PlayerInfoMgr.AddCoins(2000);
            Run("click GamingPanel/GamingPanel_CrewGroup/m_CrewBtn", "click UpgradePanel/m_GroupScroll/m_BtnBreakthrough/m_Button",
                "click UpgradePanel/ToggleBoat/m_ToggleButton", "click UpgradePanel/m_GroupScroll/m_BtnBreakthrough/m_Button");
            Assert.Single(data.crewData.Crews());
            Assert.Equal(1, data.coreData.coreLvl);
            string rows = "UpgradePanel/m_GroupScroll/m_ListView/m_Content/GamingUpgradePrefab";
            Assert.True(Example.Program.Find(rows + "[3]").activeSelf);
            Assert.False(Example.Program.Find(rows + "[4]").activeSelf);

            for (int id = 1; id <= 4; id++)
                EquipMgr.S.GetEquipInfoById(id).level = 1;
            for (int id = 1; id <= 3; id++)
                EquipMgr.S.SwitchEquip(EquipMgr.S.GetEquipInfoById(id));
            // With items 1 to 3 filling the slots, choosing the first list entry (item 4, going by
            // the result) and then slot 0 swaps it in and unequips item 1.
            Run("click UpgradePanel/ToggleItems/m_ToggleButton", "click UpgradePanel/m_GroupEquip/m_ListView/m_Content/EquipItemPrefeb[0]/m_ClickButton",
                "click EquipPanel/m_BtnEquip", "click UpgradePanel/m_GroupEquip/0/m_ClickButton");
            Assert.Equal(4, EquipMgr.S.GetEquipedList()[0]);
            Assert.False(EquipMgr.S.GetEquipInfoById(1).isEquiped);

            for (int i = 0; i < 3; i++)
                CrewMgr.S.GetRandomCrew();
            // With four crew already hired, gems are topped up by exactly the current hire cost,
            // so the breakthrough can hire a fifth.
            PlayerInfoMgr.AddGems(CrewMgr.S.GetCrewHireCost());
            Run("click UpgradePanel/ToggleCrew/m_ToggleButton", "click UpgradePanel/m_GroupScroll/m_BtnBreakthrough/m_Button");
            Assert.Equal(5, data.crewData.Crews().Count);
        }

        /// <summary>
        /// The wait of 0.1 lets the crew group build its item before it is clicked. From a boat row
        /// icon, CrewPanel opens for a crew that isn't owned: it shows Lv.0 and hides the upgrade
        /// button.
        /// </summary>
        [Fact]
        public void CrewIconOpensCrewPanelThatUpgradesForGemsAndShowsCoreSkill()
        {
            StartGame();
            data.crewData.AddCrewById(1);
            PlayerInfoMgr.AddGems(100);
            Run("wait 0.1", "click GamingPanel/GamingPanel_CrewGroup/m_Root/GamingCrewItemBase/button", "click CrewPanel/m_UpgradeBtn");
            Assert.Equal(2, CrewMgr.S.GetCrewInfoById(1).level);
            Assert.Equal("Lv.2", TextOf("CrewPanel/m_LevelText"));
            Assert.True(Gems < 100);
            Run("click CrewPanel/m_OkBtn", "wait 1", "click GamingPanel/Boat/m_BgButton", "click " + Row + "iconBtn0");
            Assert.Equal("Lv.0", TextOf("CrewPanel/m_LevelText"));
            Assert.False(Example.Program.Find("CrewPanel/m_UpgradeBtn").activeSelf);
        }

        /// <summary>
        /// Levelling with 2 pieces costs exactly 6 gems. Unequipping sets slot 0 to -1 and hides
        /// its filled view.
        /// </summary>
        [Fact]
        public void EquipPanelLevelsUpEquipsAndUnequips()
        {
            StartGame();
            EquipMgr.S.GetEquipInfoById(1).ownPiece = 2;
            PlayerInfoMgr.AddGems(6);
            Run("click GamingPanel/Item/m_BgButton", "click " + Row + "iconBtn0", "click EquipPanel/m_BtnLevelUp");
            Assert.Equal("Lv.1", TextOf("EquipPanel/m_TxtLvl"));
            Assert.Equal(0, Gems);
            Run("click EquipPanel/m_BtnEquip", "wait 1");
            Assert.Equal(1, EquipMgr.S.GetEquipedList()[0]);
            Run("click GamingPanel/m_ScrollGroup/m_EquipRoot/m_Equips0/m_IconBtn", "click EquipPanel/m_BtnUnEquip");
            Assert.Equal(-1, EquipMgr.S.GetEquipedList()[0]);
            Assert.False(Example.Program.Find("GamingPanel/m_ScrollGroup/m_EquipRoot/m_Equips0/m_HasRoot").activeSelf);
        }

        /// <summary>
        /// The price is 10 gems with no crew and 40 with two.
        /// </summary>
        [Fact]
        public void HireCostIsSquarePlusLinearPlusBase()
        {
            StartGame();
            Assert.Equal(10, CrewMgr.S.GetCrewHireCost());
            data.crewData.AddCrewById(1);
            data.crewData.AddCrewById(2);
            Assert.Equal(40, CrewMgr.S.GetCrewHireCost());
        }

        /// <summary>
        /// The value of skill 1021 comes to 21 from crew 1, core effects 1 and 5, and equipped item
        /// 1 only. Items 2 and 3 are levelled but not equipped, so they add nothing. Skill 1031
        /// stays 0.
        /// </summary>
        [Fact]
        public void SkillSumsOwnedCrewUnlockedCoreSkillsAndEquippedItemsOnly()
        {
            StartGame();
            data.crewData.AddCrewById(1);
            data.coreData.GetCoreEffData(1).effLvl = 2;
            data.coreData.GetCoreEffData(5).effLvl = 3;
            for (int id = 1; id <= 3; id++)
                EquipMgr.S.GetEquipInfoById(id).level = 1;
            EquipMgr.S.SwitchEquip(EquipMgr.S.GetEquipInfoById(1));
            Assert.Equal("21", SkillMgr.S.GetValueById(1021).ToString());
            Assert.Equal("0", SkillMgr.S.GetValueById(1031).ToString());
        }

        [Fact]
        public void PursesRefuseToGoBelowZero()
        {
            StartGame();
            PlayerInfoMgr.AddCoins(5);
            // A spend larger than the purse returns false and leaves the purse unchanged. Spending
            // it down to exactly 0 is allowed.
            Assert.False(PlayerInfoMgr.AddCoins(-6));
            Assert.False(PlayerInfoMgr.AddGems(-1));
            Assert.Equal("5", PlayerInfoMgr.playerCoins.ToString());
            Assert.True(PlayerInfoMgr.AddCoins(-5));
            Assert.Equal("0", PlayerInfoMgr.playerCoins.ToString());
        }
    }
}
