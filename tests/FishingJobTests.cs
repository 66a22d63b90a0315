using System.Globalization;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 3-7 of shared/JOBS.md (boss, boxes, star, tasks, wheel) and the box and spin rules.
    /// </summary>
    public class FishingJobTests : GameTest
    {
        static void Tap(Fish fish)
        {
            Vector3 p = fish.modelCtrl.TrsModel.position;
            Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y), "wait 0.3");
        }

        static string Gems { get { return PlayerInfoMgr.playerGems.ToString(); } }

        static Button[] Entries()
        {
            return Example.Program.Find("GamingPanel/m_InfoGroup").GetComponentsInChildren<Button>();
        }

        static void ClickEntry(int index)
        {
            // The button is invoked directly; the wait lets the panel it opens finish coming up.
            Entries()[index].onClick.Invoke();
            Run("wait 1");
        }

        static int BoxIndex(int type)
        {
            // Gives -1 when no box has that type; callers take the sidebar order to match the
            // order of GetBoxes.
            return data.boxData.GetBoxes().FindIndex(b => b.type == type);
        }

        [Fact]
        public void BossCallTapsWearHpDownUntilCaught()
        {
            StartGame();
            PlayerInfoMgr.AddGems(5);
            Run("click GamingPanel/m_BtnShop", "click BonusPanel/BoostsItem/m_Items2/m_BoostButton", "click BonusPanel/m_BtnClose");
            // Five gems were added and none are left, so the boss call takes all five.
            Assert.Equal("0", Gems);
            BossFish boss = FishMgr.S.Fishs.OfType<BossFish>().Single();
            Assert.Equal("Music_boss", AudioMgr.S.playingBg);
            Slider bar = WorldUIPanel.S.GetComponentInChildren<HPSliderHandler>().GetComponentInChildren<Slider>();
            // The bar starts full; while the boss is still under water no tap may raise it.
            float hp = 1;
            for (int i = 0; i < 40 && boss.isUnderWater; i++)
            {
                Tap(boss);
                if (boss.isUnderWater)
                {
                    Assert.True(bar.value <= hp);
                    hp = bar.value;
                }
            }
            // The boss is caught with the bar worn but not empty: some tap took it under 0.99 and
            // the catch came before 0.01.
            Assert.InRange(hp, 0.01f, 0.99f);
            Assert.Contains(7, data.fishData.GetUnClaimFishIds());
            Assert.True(PlayerInfoMgr.playerCoins > 0);
            Assert.Single(data.boxData.GetBoxes());
            // Three seconds after the catch boss mode has ended and the normal music is back.
            Run("wait 3");
            Assert.False(FishMgr.S.IsBossing);
            Assert.Equal("Music_bg", AudioMgr.S.playingBg);
            PlayerInfoMgr.AddGems(5);
            Run("click GamingPanel/m_BtnShop", "click BonusPanel/BoostsItem/m_Items2/m_BoostButton", "click BonusPanel/m_BtnClose");
            Assert.True(FishMgr.S.IsBossing);
            // Left alone, the boss leaves within 25 seconds and adds no second box.
            Run("wait 25");
            Assert.False(FishMgr.S.IsBossing);
            Assert.Single(data.boxData.GetBoxes());
        }

        [Fact]
        public void BoxesAppearOnTimersAndAreClaimed()
        {
            StartGame();
            Run("wait 61");
            Assert.Single(data.boxData.GetBoxes());
            ClickEntry(0);
            Assert.Equal("$250", TextOf("MotivationPanel/m_GroupMoney/txtVal"));
            Run("click MotivationPanel/m_BtnClaim", "wait 1");
            Assert.False(IsOpen(UIID.MotivationPanel));
            Assert.Equal("250", PlayerInfoMgr.playerCoins.ToString());
            Assert.Empty(data.boxData.GetBoxes());
            Run("wait 120");
            // Ordered by type, so the check does not depend on the order the boxes were added in.
            Assert.Equal(new[] { 0, 0, 1 }, data.boxData.GetBoxes().Select(b => b.type).OrderBy(t => t));
            ClickEntry(BoxIndex(1));
            Run("click MotivationPanel/m_BtnClaim", "wait 1");
            Assert.False(IsOpen(UIID.MotivationPanel));
            Assert.Equal("5", Gems);
            Run("wait 120");
            BoxDataRecorder box = data.boxData.GetBoxes()[BoxIndex(2)];
            TDEquipBox row = TDEquipBoxTable.GetData(int.Parse(box.amount) + 1);
            // Sets the remaining time 125 s short of a full unlock. The price then drops by 2, and
            // gems go from 5 + 30 = 35 to 35 - (unlockDiamond - 2).
            box.leftTime = (GameExtensions.CurrentTimeMillis() + (row.unlockTime - 125) * 1000L).ToString();
            PlayerInfoMgr.AddGems(30);
            ClickEntry(BoxIndex(2));
            Assert.Equal("Open for " + (row.unlockDiamond - 2), TextOf("MotivationPanel/m_BtnClaim/Text"));
            Run("click MotivationPanel/m_BtnClaim", "wait 1");
            Assert.False(IsOpen(UIID.MotivationPanel));
            Assert.Equal((35 - row.unlockDiamond + 2).ToString(), Gems);
            Assert.True(IsOpen(UIID.EquipBoxPanel));
        }

        [Fact]
        public void NewSpeciesStarIsClaimedFromTheSidebar()
        {
            StartGame();
            Tap(FishMgr.S.Fishs.First(f => f.isUnderWater));
            int id = data.fishData.GetUnClaimFishIds()[0];
            int entries = Entries().Length;
            int claims = 0;
            // Counts OnStarClaim events, so the claim is shown to fire exactly once.
            EventSystem.S.Register(EventID.OnStarClaim, (key, param) => claims++);
            ClickEntry(0);
            Assert.Equal(TDLanguageTable.Get(TDFishTable.GetData(id).fishName), TextOf("MotivationPanel/m_GroupFish/txtName"));
            Run("click MotivationPanel/m_BtnClaim", "wait 1");
            Assert.DoesNotContain(id, data.fishData.GetUnClaimFishIds());
            // With one catch claimed, the star total is that one fish's star value.
            Assert.Equal(TDFishTable.GetData(id).fishStar, data.fishData.CalcTotalStar());
            Assert.Equal(entries - 1, Entries().Length);
            Assert.Equal(1, claims);
        }

        [Fact]
        public void TaskShowsProgressAndItsRewardIsClaimed()
        {
            StartGame();
            Assert.Equal("#1", TextOf("GamingPanel/m_TxtTaskProgess"));
            // Taps only uncaught fish until two kinds are caught, waiting a second when none of
            // them swims; capped at 100 rounds.
            for (int i = 0; i < 100 && data.fishData.caughtFishIds.Count < 2; i++)
            {
                Fish fish = FishMgr.S.Fishs.FirstOrDefault(f => f.isUnderWater && !data.fishData.IsCaught(f.GetID()));
                if (fish == null)
                    Run("wait 1");
                else
                    Tap(fish);
            }
            Assert.Equal("OK", TextOf("GamingPanel/m_TxtTaskProgess"));
            Run("click GamingPanel/m_BtnTask", "click MotivationPanel/m_BtnClaim", "wait 1");
            Assert.Equal("5", Gems);
            // The label reads one more than the task id: id 1 shows #2.
            Assert.Equal(1, data.taskData.GetCurrentTaskList()[0].id);
            Assert.Equal("#2", TextOf("GamingPanel/m_TxtTaskProgess"));
        }

        const string W = "WheelPanel/WheelBonusItem/";

        [Fact]
        public void WheelSpinsFreeThenByAdGrowingThePotOrPayingItOut()
        {
            StartGame();
            // Set before the panel opens, so its first read already sees them.
            PlayerPrefs.SetInt("freespin368653", 1);
            PlayerPrefs.SetInt("wheelreward537898", 7);
            Run("click GamingPanel/Spin/m_BgButton");
            Assert.Equal("Free spin", TextOf(W + "m_WheelText"));
            bool bonus = false;
            for (int spin = 0; spin < 2; spin++)
            {
                int pot = int.Parse(TextOf(W + "m_RewardText"));
                int gems = int.Parse(Gems);
                Run("click WheelPanel/WheelBonusItem/m_BtnWheel", "wait 5");
                Assert.Equal("Spin (ad)", TextOf(W + "m_WheelText"));
                int now = int.Parse(TextOf(W + "m_RewardText"));
                // A pot of 0 means it was paid into gems, and otherwise gems stay put. The pot
                // moves by -pot or by +1, +5 or +10; a +1 sets the rate to 2, and the rate stays
                // there. Example: pot 7 plus 5 gives 12, gems unchanged.
                Assert.Equal(now == 0 ? gems + pot : gems, int.Parse(Gems));
                Assert.Contains(now - pot, new[] { -pot, 1, 5, 10 });
                bonus |= now - pot == 1;
                Assert.Equal(bonus ? 2 : 1, (int)data.spinBonusRate);
            }
            Assert.Equal(0, PlayerPrefs.GetInt("freespin368653", -1));
            if (bonus)
            {
                Run("click WheelPanel/m_BtnClose");
                ClickEntry(0);
                Assert.Equal("2X Spin Bonus", TextOf("MotivationPanel/m_GroupSpin/txtName"));
                Run("click MotivationPanel/m_BtnClaim", "wait 1");
                Assert.False(IsOpen(UIID.MotivationPanel));
                // The 2x bonus runs out within 300 s and its sidebar entry goes with it, leaving
                // one entry per box.
                Run("wait 300");
                Assert.Equal(1, (int)data.spinBonusRate);
                Assert.Equal(data.boxData.GetBoxes().Count, Entries().Length);
            }
        }

        [Fact]
        public void BoxTimerFiresOnceAtZeroRateFromNextRoundGemSpendBoosts()
        {
            int fired = 0;
            var timer = new BoxHandler(BoxTypeEnum.Coin, () => fired++, 60);
            timer.SetTimeRate(0.5f);
            // First round at full period: 59 plus a 1 s boost reaches 60 and fires once.
            timer.OnTick(59);
            Assert.Equal(0, fired);
            timer.OnBoost(1);
            Assert.Equal(1, fired);
            // From the next round the 0.5 rate halves the period to 30, so 29.5 s is short and
            // another 0.5 fires.
            timer.OnBoost(29.5f);
            Assert.Equal(1, fired);
            timer.OnBoost(0.5f);
            Assert.Equal(2, fired);
            // Together, the 100 s boost, the 29.5 s tick and the zero-period timer add only one
            // fire.
            timer.OnBoost(100);
            timer.OnTick(29.5f);
            new BoxHandler(BoxTypeEnum.Gem, () => fired++, 0).OnTick(1000);
            Assert.Equal(3, fired);
            StartGame();
            PlayerInfoMgr.AddGems(18);
            // Spending 17 of 18 gems adds no box; the 18th gem spent brings a type 1 box.
            PlayerInfoMgr.AddGems(-17);
            Assert.Empty(data.boxData.GetBoxes());
            PlayerInfoMgr.AddGems(-1);
            Assert.Equal(1, data.boxData.GetBoxes().Single().type);
        }

        [Fact]
        public void SpinRollPicksTheSegmentWhoseSpanHoldsIt()
        {
            StartGame();
            Assert.Equal(100, TDSpinTable.SumRate());
            // The ends of each span map to one segment: 0-39, 40-59, 60-89 and 90-99, which makes
            // rates of 40, 20, 30 and 10 out of 100.
            Assert.Equal(new[] { 0, 0, 1, 1, 2, 2, 3, 3 }, new[] { 0, 39, 40, 59, 60, 89, 90, 99 }.Select(TDSpinTable.CalcReward));
        }
    }
}
