using System.Globalization;
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One short test a job of shared/JOBS.md, reached the way a player reaches it.
    /// </summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void StartLoadsTablesAndSaveOpensPanelsAndFishSwim()
        {
            StartGame();
            Assert.True(TDFishTable.count > 0);
            Assert.Equal(1, data.nowLevel);
            Assert.True(IsOpen(UIID.GamingPanel));
            Assert.True(IsOpen(UIID.GameInfoPanel));
            Assert.Equal("Music_bg", AudioMgr.S.playingBg);
            // Positions are keyed by fish, so a fish spawned during the wait fails ContainsKey,
            // and only a fish that really moved passes.
            var before = FishMgr.S.Fishs.ToDictionary(f => f, f => f.modelCtrl.TrsModel.position);
            Run("wait 0.5");
            Assert.Contains(FishMgr.S.Fishs, f => before.ContainsKey(f) && f.modelCtrl.TrsModel.position != before[f]);
        }

        [Fact]
        public void TapCatchesFishPaysCoinsAndGivesStar()
        {
            StartGame();
            Fish fish = FishMgr.S.Fishs.First(f => f.isUnderWater);
            int id = fish.GetID();
            Vector3 p = fish.modelCtrl.TrsModel.position;
            // Invariant culture keeps the decimal point a dot, so the command parses under any
            // locale.
            Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y), "wait 1");
            Assert.True(PlayerInfoMgr.playerCoins > 0);
            Assert.Contains(id, data.fishData.GetUnClaimFishIds());
        }
    }
}
