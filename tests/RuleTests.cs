/*
 * Checks the rules the game's jobs rest on: loading tables from text files under Config, the event
 * system when handlers are removed during a send, BigInteger sums and their short texts, timer
 * counts and cancels, panel hiding, and whether saved state survives a restart. The rule tests
 * call the classes directly. The UI tests start the game and drive it with Run script lines such
 * as "click path", "wait seconds" and "type path text", then read results through TextOf, IsOpen
 * and data. The one test that overwrites a shared static table reloads it in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 23 (tables) and the rules the jobs rest on.
    /// </summary>
    public class RuleTests : GameTest
    {
        /// Every table of TDTableConfig is filled from its file at start, one entry a row.
        [Fact]
        public void StartParsesEveryTableFile()
        {
            // Parsing an empty file first clears every table, so the counts checked below can only
            // come from the load that StartGame runs.
            foreach (TDTableMetaData table in TDTableConfig.allTables)
                table.Parse(new byte[0]);
            StartGame();
            var counts = new Dictionary<string, int>
            {
                { "Language", TDLanguageTable.count }, { "Const", TDConstTable.count },
                { "Purchase", TDPurchaseTable.count }, { "Effect", TDEffectTable.count },
                { "Carrier", TDCarrierTable.count }, { "CarrierSkill", TDCarrierSkillTable.count },
                { "Crew", TDCrewTable.count }, { "Fish", TDFishTable.count }, { "Map", TDMapTable.count },
                { "Spin", TDSpinTable.count }, { "Sign", TDSignTable.count }, { "EquipBox", TDEquipBoxTable.count },
                { "Equipment", TDEquipmentTable.count }, { "Quest", TDQuestTable.count },
                { "UpgradeKey", TDUpgradeKeyTable.count },
            };
            // The name list must match allTables exactly. A table added to the config without an
            // entry here fails the test instead of being skipped silently.
            Assert.Equal(counts.Keys.OrderBy(n => n), TDTableConfig.allTables.Select(t => t.tableName).OrderBy(n => n));
            foreach (var pair in counts)
            {
                string text = Resources.Load<TextAsset>("Config/" + pair.Key).text;
                // Blank lines are not counted, and one line is subtracted for the header. For
                // example, a file with a header, three rows and a trailing newline gives 3.
                int rows = text.Split('\n').Count(l => l.Trim().Length > 0) - 1;
                // rows > 1 makes sure the file really has data. Without it, an empty table and an
                // empty file would match at 0.
                Assert.True(rows > 1 && pair.Value == rows, pair.Key + ": " + pair.Value + " of " + rows);
            }
        }

        /// Columns are matched by header: unknown ones skipped, any order; a repeated id keeps its first row.
        [Fact]
        public void TableReadsColumnsByHeaderAndKeepsFirstRowOfAnId()
        {
            // The file has CRLF endings, an unknown Note column, columns out of order, a blank
            // line and id 7 twice. It also has no column for unlockSkill, so that field must stay
            // null.
            string file = "Note\tLevel\tId\tCarrierRes\tUnlock\r\nx\t1\t7\tBoatA\t500\r\n\r\ny\t2\t7\tBoatB\t600\r\nz\t3\t8\tBoatC\t2000\r\n";
            try
            {
                TDCarrierTable.Parse(Encoding.UTF8.GetBytes(file));
                // Only two entries come out: the second row with id 7 is dropped and its values
                // (level 2, BoatB, 600) never appear.
                Assert.Equal(new[] { 7, 8 }, TDCarrierTable.dataList.Select(d => d.id));
                TDCarrier first = TDCarrierTable.GetData(7);
                Assert.Equal(1, first.level);
                Assert.Equal("BoatA", first.carrierRes);
                Assert.Equal("500", first.unlock);
                Assert.Equal("2000", TDCarrierTable.GetData(8).unlock);
                Assert.Null(TDCarrierTable.GetData(8).unlockSkill);
                Assert.Null(TDCarrierTable.GetData(9));
            }
            finally
            {
                // Reloads the real carrier table so later tests don't see the three-row test data.
                TableLoader.Load(TDCarrierTable.metaData);
            }
        }

        /// A handler unregistered by another during a send is skipped; a handler is held once.
        [Fact]
        public void HandlerUnregisteredDuringSendIsNotCalled()
        {
            const int key = 9001;
            int first = 0, second = 0;
            OnEvent secondHandler = (k, p) => second++;
            OnEvent firstHandler = null;
            // During the first send, the first handler removes both itself and the second handler,
            // which was still registered when the send began.
            firstHandler = (k, p) =>
            {
                first++;
                EventSystem.S.UnRegister(key, firstHandler);
                EventSystem.S.UnRegister(key, secondHandler);
            };
            EventSystem.S.Register(key, firstHandler);
            // Registering the same delegate again returns false, so it is held only once and the
            // first send calls it a single time.
            Assert.False(EventSystem.S.Register(key, firstHandler));
            EventSystem.S.Register(key, secondHandler);
            EventSystem.S.Send(key);
            // The second send finds no handlers, so first stays at 1.
            EventSystem.S.Send(key);
            Assert.Equal(1, first);
            Assert.Equal(0, second);
        }

        /// Sums, signs and sizes of coins, and the short texts shown for them.
        [Fact]
        public void BigIntegerAndShortTextsFollowTheirRules()
        {
            Assert.Equal("123456789012345678901234567890", new BigInteger("123456789012345678901234567890").ToString());
            Assert.True(new BigInteger(5) - new BigInteger(7) < 0);
            // Multiplying a BigInteger by an int must give the same value as parsing the full
            // decimal string (10^6 × 10^6 = 10^12).
            Assert.Equal(new BigInteger("1000000000000"), new BigInteger(1000000) * 1000000);
            // Short form keeps three significant digits and truncates: 1234 gives 1.23K and 12345
            // gives 12.3K. Values under 1000 show unchanged, the sign is kept, and 10^15 shows as
            // 1aa.
            var shortLine = new Dictionary<string, string>
            {
                { "999", "999" }, { "1000", "1K" }, { "1234", "1.23K" }, { "12345", "12.3K" }, { "123456", "123K" },
                { "1234567", "1.23M" }, { "1000000000000000", "1aa" }, { "-1234", "-1.23K" },
            };
            foreach (var pair in shortLine)
                Assert.Equal(pair.Value, new BigInteger(pair.Key).BigToShortString());
            // Long form shows the whole number up to six digits. Past that it truncates to the
            // first unit that leaves at most six digits, and puts the separator before the unit:
            // 123456789 gives 123456, then K, but 1234567890 goes to M.
            var longLine = new Dictionary<string, string>
            {
                { "999999", "999999" }, { "1234567", "1234\nK" }, { "123456789", "123456\nK" }, { "1234567890", "1234\nM" },
            };
            foreach (var pair in longLine)
                Assert.Equal(pair.Value, new BigInteger(pair.Key).BigToShortString(BigIntToShortHelper.ShortType.LongLine, "\n"));
        }

        /// A timer fires its count with the firing number; an endless one runs until cancelled; one cancelled by another's firing in the same frame doesn't fire.
        [Fact]
        public void TimerFiresItsCountAndStopsOnCancel()
        {
            var fired = new List<int>();
            int endless = 0, cancelled = 0, victim = 0;
            // Ten steps of 0.5 make 5 time units. With a 1-unit interval, the three-shot timer is
            // spent after 3 and passes 1, 2 and 3 as the firing numbers.
            Ixberex.Timer.S.Post2Scale(n => fired.Add(n), 1f, 3);
            // A count of -1 keeps firing, once per unit, so 5 firings by the end of the first
            // loop.
            int id = Ixberex.Timer.S.Post2Really(n => endless++, 1f, -1);
            // This canceller is posted before the victim. Both are due in the same step, the
            // canceller runs first, and the victim, captured by variable, never fires.
            Ixberex.Timer.S.Post2Scale(n => Ixberex.Timer.S.Cancel(victim), 1f);
            victim = Ixberex.Timer.S.Post2Scale(n => cancelled++, 1f);
            for (int i = 0; i < 10; i++)
                EngineLoop.Step(0.5f);
            Assert.Equal(new[] { 1, 2, 3 }, fired);
            Assert.Equal(5, endless);
            Ixberex.Timer.S.Cancel(id);
            for (int i = 0; i < 4; i++)
                EngineLoop.Step(0.5f);
            // After Cancel, two more units pass with no firing.
            Assert.Equal(5, endless);
            Assert.Equal(0, cancelled);
        }

        /// A second close while the hide tween runs neither restarts it nor closes twice.
        [Fact]
        public void SecondHideWhileHidingDoesNothing()
        {
            StartGame();
            // The second close, through the mask, comes 0.05 after the first, while the hide tween
            // is still running.
            Run("click GameInfoPanel/m_BtnSetting", "wait 0.3", "click SettingPanel/m_BtnClose", "wait 0.05",
                "click SettingPanel/m_BtnCloseMask");
            // The panel is still open here, which shows the second close did not end it at once.
            Assert.True(IsOpen(UIID.SettingPanel));
            Run("wait 0.1");
            Assert.False(IsOpen(UIID.SettingPanel));
            // The mask panel must be gone too, so a doubled close doesn't leave it behind.
            Assert.Null(UIMgr.S.FindPanel(EngineUI.MaskPanel));
            Assert.True(IsOpen(UIID.GamingPanel));
        }

        /// Coins, gems, map level and player name come back after quitting and starting again.
        [Fact]
        public void SaveSurvivesRestart()
        {
            StartGame();
            Run("click GameInfoPanel/m_BtnSetting", "click SettingPanel/m_BtnCheat", "type SettingPanel/m_NameInput Ann",
                "click SettingPanel/m_BtnClose", "wait 0.5", "click GamingPanel/m_BtnMap", "wait 0.5",
                "click CompassPanel/m_UnlockPage/m_BtnUnlock", "wait 3");
            // Cheat, rename, then unlock on the compass page raises the map level from 1 to 2
            // before quitting.
            Assert.Equal(2, data.nowLevel);
            // Coins are compared as text because they are a BigInteger.
            string coins = PlayerInfoMgr.playerCoins.ToString();
            // Quit then Reset drops the running state, so the values checked after StartGame must
            // come from the save.
            EngineLoop.Quit();
            EngineLoop.Reset();
            StartGame();
            Assert.Equal(2, data.nowLevel);
            Assert.Equal(coins, PlayerInfoMgr.playerCoins.ToString());
            Assert.Equal(new BigInteger(72), PlayerInfoMgr.playerGems);
            // The coin text and map name are read from the panel, so the loaded values must also
            // reach the UI, not just the data.
            Assert.Equal("$" + coins, TextOf("GameInfoPanel/m_TxtCoins"));
            Assert.Equal("Coral Reef", TextOf("GameInfoPanel/m_MapName"));
            Run("click GameInfoPanel/m_BtnSetting");
            Assert.Equal("Ann", Example.Program.Find("SettingPanel/m_NameInput").GetComponent<InputField>().text);
        }
    }
}
