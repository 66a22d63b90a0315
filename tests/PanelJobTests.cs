using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Program;

namespace Tests
{
    /// <summary>Jobs 14-22 and 24 of shared/JOBS.md, reached as a player reaches them.</summary>
    public class PanelJobTests : GameTest
    {
        static string Coins { get { return PlayerInfoMgr.playerCoins.ToString(); } }
        static string Gems { get { return PlayerInfoMgr.playerGems.ToString(); } }
        static Image Img(string path) { return Find(path).GetComponent<Image>(); }

        [Fact]
        public void MapUnlockSwitchesLevelThenRateFiveStarsOpensStore()
        {
            StartGame();
            // The unlock price shows as 5K, so 6000 coins leave 1000 after unlocking.
            PlayerInfoMgr.AddCoins(6000);
            Run("click GamingPanel/m_BtnMap");
            Assert.True(((CompassPanel)UIMgr.S.FindPanel(UIID.CompassPanel)).GetLevel(1).transform.Find("m_LockedGo").gameObject.activeSelf);
            Assert.Equal("5K", TextOf("CompassPanel/m_UnlockPage/m_PriceText"));
            Run("click CompassPanel/m_ArchiveButton");
            Assert.True(IsOpen(UIID.ArchivePanel));
            // Back closes the archive and returns to the compass, whose unlock button is then
            // clicked.
            Run("back", "wait 1", "click CompassPanel/m_UnlockPage/m_BtnUnlock");
            // The level switches and loading shows at once, before the two-second wait.
            Assert.Equal((2, "1000", true), (data.nowLevel, Coins, IsOpen(UIID.LoadingPanel)));
            Run("wait 2");
            Assert.False(IsOpen(UIID.LoadingPanel) || IsOpen(UIID.CompassPanel));
            Assert.Equal(("Coral Reef", 0.005f), (TextOf("GameInfoPanel/m_MapName"), Find("GameInfoPanel/m_CoinSlider").GetComponent<Slider>().value));
            Assert.All(FishMgr.S.Fishs, f => Assert.Contains(f.GetID(), new[] { 3, 4, 8 }));
            Toggle first = Find("RatePanel/m_StarToggles0").GetComponent<Toggle>();
            int fired = 0;
            first.onValueChanged.AddListener(on => fired++);
            Run("toggle RatePanel/m_StarToggles4", "wait 1");
            // The first star turns on without raising its onValueChanged, so lower stars are set
            // silently; five stars opens a link and closes the panel.
            Assert.Equal((true, 0), (first.isOn, fired));
            Assert.NotNull(Application.lastOpenedURL);
            Assert.False(IsOpen(UIID.RatePanel));
        }

        [Fact]
        public void NewGameShowsFiguresAndKeepsGemsCrewEquipment()
        {
            // The save state is set before StartGame, so the game loads it as the player's own.
            data.nowLevel = 3;
            data.fishData.claimedFishIds.Add(3);
            data.fishData.totalFishExp = 7;
            data.fishData.enableFishExp = 2;
            data.crewData.AddCrewById(1);
            data.equipData.GetOrAddEquip(1).ownPiece = 3;
            StartGame();
            PlayerInfoMgr.AddCoins(500);
            PlayerInfoMgr.AddGems(9);
            Run("click GamingPanel/m_BtnMap");
            Assert.Equal("4%", TextOf("CompassPanel/m_ItemNewGame/txtBonus"));
            Run("click CompassPanel/m_ItemNewGame/btnNewGame");
            // NowExp shows the enabled exp of 2 and TotalAdding the total of 7.
            Assert.Equal(new[] { "2", "2", "7", "4%" }, new[] { "Stars", "NowExp", "TotalAdding", "Bonus" }.Select(t => TextOf("NewGamePanel/m_Txt" + t)));
            Vector3 p = FishMgr.S.Fishs.First(f => f.isUnderWater).modelCtrl.TrsModel.position;
            Run(System.FormattableString.Invariant($"tap {p.x} {p.y}"));
            int exp = data.fishData.totalFishExp;
            Assert.True(exp > 7);
            // The panel's total follows a catch made while it is open.
            Assert.Equal(exp.ToString(), TextOf("NewGamePanel/m_TxtTotalAdding"));
            Run("click NewGamePanel/m_NewGameButton", "wait 1");
            // New game goes back to level 1 with no coins, keeps the gems, adds the total exp to
            // the enabled exp and zeroes the total. Example: a total of 9 gives 2 + 9 = 11.
            Assert.Equal((1, "0", "9", 2 + exp, 0), (data.nowLevel, Coins, Gems, data.fishData.enableFishExp, data.fishData.totalFishExp));
            // Crew and equipment pieces survive the new game.
            Assert.Equal((1, 3), (data.crewData.Crews().Count, data.equipData.GetEquipInfo(1).ownPiece));
            Assert.False(IsOpen(UIID.NewGamePanel) || IsOpen(UIID.CompassPanel));
            Assert.Equal(("Calm Bay", "map-icon-1", true), (TextOf("GameInfoPanel/m_MapName"), Img("GameInfoPanel/m_FishIcon").sprite.name, Find("GameInfoPanel/m_CoinSlider").activeSelf));
        }

        [Fact]
        public void ArchiveMarksCaughtFish()
        {
            StartGame();
            Vector3 p = FishMgr.S.Fishs.First(f => f.isUnderWater).modelCtrl.TrsModel.position;
            Run(System.FormattableString.Invariant($"tap {p.x} {p.y}"), "wait 1", "click GamingPanel/Fish/m_BgButton");
            int id = data.fishData.caughtFishIds[0];
            // Archive items are named by fish id.
            Assert.Equal("Caught", TextOf("ArchivePanel/m_ItemRoot/" + id + "/Caught"));
            Assert.Equal("Not caught", TextOf("ArchivePanel/m_ItemRoot/9/Caught"));
        }

        [Theory]
        [InlineData("m_GetButton", 1)]
        [InlineData("m_ADButton", 2)]
        public void SignDayThreeGivesGemsAndBoxesAdDoubled(string button, int times)
        {
            DataClassHandler<WeekSignState>.data.signAbleIndex = 2;
            data.coreData.GetCoreEffData(1).effLvl = 5;
            StartGame();
            Run("click GamingPanel/Boat/m_BgButton", "click GamingPanel/m_ScrollGroup/m_CloseBtn", "wait 1");
            Run("click SignPanel/m_Signs2/m_GetButton", "wait 1");
            for (int i = 0; i < times; i++)
                Run("click GetItemPanel/" + button);
            Run("wait 1");
            Assert.True(IsOpen(UIID.EquipBoxPanel));
            for (int i = 0; i < times; i++)
                Run("click EquipBoxPanel/m_BtnCloseMask", "click EquipBoxPanel/m_BtnCloseMask", "wait 1");
            // Each claim is worth 20 gems and 4 pieces, and the sign index moves past day three.
            Assert.Equal(((20 * times).ToString(), 4 * times, 3), (Gems, data.equipData.equips.Sum(e => e.ownPiece), SignSystem.S.weekSignState.signAbleIndex));
            Assert.False(IsOpen(UIID.GetItemPanel) || IsOpen(UIID.EquipBoxPanel) || IsOpen(UIID.SignPanel));
        }

        [Fact]
        public void OfflineEarningsOnReturnDoubledByAd()
        {
            StartGame();
            Assert.False(IsOpen(UIID.OfflinePanel));
            Run("quit");
            // The time is moved back after quit, and the save is written once more, so the save on
            // disk carries the earlier time.
            data.lastSaveTimeString = (GameExtensions.CurrentTimeMillis() - 10 * 60000).ToString();
            GameData.Save();
            // Reset clears the scene but keeps the save folder, so the second start reads the
            // back-dated save.
            EngineLoop.Reset();
            StartGame();
            Assert.Equal("25K", TextOf("OfflinePanel/m_RewardText"));
            Run("click OfflinePanel/m_DoubleReward", "wait 1");
            // The reward is twice the 25K shown.
            Assert.Equal(("50000", false), (Coins, IsOpen(UIID.OfflinePanel)));
        }

        [Fact]
        public void SettingsSoundQualityNameAndCheat()
        {
            StartGame();
            Run("click GameInfoPanel/m_BtnSetting", "click SettingPanel/m_BtnMusic", "click SettingPanel/m_BtnQuality",
                "type SettingPanel/m_NameInput Nemo", "click SettingPanel/m_BtnCheat");
            Assert.False(AudioMgr.S.isSoundEnable || AudioMgr.S.isMusicEnable);
            Assert.Equal("SOUND:OFF", TextOf("SettingPanel/m_BtnMusic/Text"));
            Assert.Equal("QUALITY:LOW", TextOf("SettingPanel/m_BtnQuality/Text"));
            Assert.Equal("Nemo", PlayerPrefs.GetString("username12435"));
            Assert.Equal(("175850", "72"), (Coins, Gems));
        }

        [Fact]
        public void TopBarShowsCoinsGemsMapEquipAndFliesGems()
        {
            data.equipData.equipedIds.Add(2);
            data.equipData.GetOrAddEquip(2).isEquiped = true;
            StartGame();
            Assert.Equal("Calm Bay", TextOf("GameInfoPanel/m_MapName"));
            Assert.Equal("map-icon-1", Img("GameInfoPanel/m_FishIcon").sprite.name);
            Image equip = Img("GameInfoPanel/m_EquipIcons0");
            // An empty equip slot keeps its image but at alpha 0.
            Assert.Equal(("equip-icon-2", 1f, 0f), (equip.sprite.name, equip.color.a, Img("GameInfoPanel/m_EquipIcons1").color.a));
            PlayerInfoMgr.AddCoins(2500);
            Assert.Equal("$2500", TextOf("GameInfoPanel/m_TxtCoins"));
            Assert.Equal(0.5f, Find("GameInfoPanel/m_CoinSlider").GetComponent<Slider>().value);
            Run("click GamingPanel/m_BtnShop", "wait 1", "click BonusPanel/DailyGiftItem/m_DailyButton");
            // The gem text holds until the fly animation ends, then counts up.
            Assert.Equal("0", TextOf("GameInfoPanel/m_TxtGems"));
            Run("wait 3");
            Assert.InRange(int.Parse(TextOf("GameInfoPanel/m_TxtGems")), 6, 8);
        }

        [Fact]
        public void GuidesCloseMaskBehindDialogBackClosesTop()
        {
            StartGame();
            Run("open TempGuidePanel", "wait 1");
            Assert.True(IsOpen(UIID.TempGuidePanel));
            Run("wait 6", "open GuideWordsPanel 0 Guide_Title_1 Guide_Words_1 100|200", "wait 1");
            // The temp guide closes by itself within the six seconds.
            Assert.False(IsOpen(UIID.TempGuidePanel));
            Assert.Equal("Welcome aboard", TextOf("GuideWordsPanel/m_TxtTitle"));
            // The 100|200 argument sets the words frame's local position.
            Assert.Equal(new Vector3(100, 200, 0), Find("GuideWordsPanel/m_TrsWordsFrame").transform.localPosition);
            Run("click GameInfoPanel/m_BtnSetting");
            // The mask panel sits directly below the dialog it guards.
            Assert.NotNull(UIMgr.S.transform.GetChild(Find("SettingPanel").transform.GetSiblingIndex() - 1).GetComponent<MyMaskPanel>());
            Run("back", "wait 1");
            Assert.False(IsOpen(UIID.SettingPanel));
            // Back closes only the top dialog and its mask; the guide underneath stays open.
            Assert.Null(UIMgr.S.FindPanel(EngineUI.MaskPanel));
            Assert.True(IsOpen(UIID.GuideWordsPanel));
        }

        [Fact]
        public void HelpersAnimateStarsCentreAndShowRedPoint()
        {
            StartGame();
            Run("click GamingPanel/m_BtnMap", "click CompassPanel/m_ItemNewGame/btnNewGame");
            Transform star = Find("NewGamePanel/Star").transform;
            Assert.Equal(0f, star.localScale.x);
            float most = 0;
            // The first sample is taken before any wait; 80 steps of 0.03 s cover 2.4 s.
            for (int i = 0; i < 80; i++, Run("wait 0.03"))
                most = Mathf.Max(most, star.localScale.x);
            Assert.Equal(1f, most, 2);
            Image img = Img("GameInfoPanel/m_FishIcon");
            Text text = Find("GameInfoPanel/m_MapName").GetComponent<Text>();
            UICenterHelper.CenterImageWithText(img, text, 10);
            // The pair is centred on 0: the image's left edge mirrors the text's right edge.
            Assert.Equal(-(text.transform.localPosition.x + text.preferredWidth), img.transform.localPosition.x - img.preferredWidth / 2, 3);
            GameObject dot = Find("GamingPanel/Crew/m_RedPoint/m_RedPoint");
            dot.transform.parent.GetComponent<RedPoint>().StartChecker(EventID.OnGemAdd, EventID.OnChooseGameBottom, () => PlayerInfoMgr.playerGems > 0);
            // The dot starts hidden with 0 gems and shows once a gem is added.
            Assert.False(dot.activeSelf);
            PlayerInfoMgr.AddGems(1);
            Assert.True(dot.activeSelf);
        }
    }
}
