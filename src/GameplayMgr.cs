using Ixberex;
using SydaTia.Game.Ext;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The start of the game: loads the tables and the save, starts the managers and opens
    /// GamingPanel; ticks the box timers each frame and saves when the application quits.
    /// </summary>
    public class GameplayMgr : TMonoSingleton<GameplayMgr>
    {
        private bool m_OfflineShown;

        /// <summary>
        /// Whole minutes between the last save and this start.
        /// </summary>
        public int offlineMinutes { get; private set; }

        private void Start()
        {
            TableLoader.LoadAll(TDTableConfig.allTables);
            GameData data = DataClassHandler<GameData>.data;
            long lastSave;
            if (long.TryParse(data.lastSaveTimeString, out lastSave) && lastSave > 0)
            {
                offlineMinutes = (int)((GameExtensions.CurrentTimeMillis() - lastSave) / 60000);
            }

            TSingleton<CrewMgr>.S.Init();
            TSingleton<EquipMgr>.S.Init();
            TSingleton<BoxMgr>.S.Init();
            TSingleton<TaskMgr>.S.Init();
            TSingleton<UpgradeHandlerMgr>.S.Init();
            TMonoSingleton<FishMgr>.S.ResetMapFish();
            TMonoSingleton<BoatMgr>.S.Init();
            TSingleton<SkillMgr>.S.StartSpinBonusTimer();
            TMonoSingleton<AudioMgr>.S.PlayBg("Music_bg");

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GamingPanel);
        }

        private void Update()
        {
            TSingleton<BoxMgr>.S.Tick(Time.deltaTime);
        }

        private void OnApplicationQuit()
        {
            DataClassHandler<GameData>.data.lastSaveTimeString = GameExtensions.CurrentTimeMillis().ToString();
            DataClassHandler<GameData>.Save();
        }

        /// <summary>
        /// False once, the first time it is asked after a return from at least a minute away; true
        /// otherwise.
        /// </summary>
        public bool CheckisOnline()
        {
            if (!m_OfflineShown && offlineMinutes >= 1)
            {
                m_OfflineShown = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The voyage starts over from map 1 with no coins, boat level 0 and core skills reset;
        /// gems, crew and equipment stay, and this voyage's fish exp becomes usable exp.
        /// </summary>
        public void NewGame()
        {
            GameData data = DataClassHandler<GameData>.data;
            data.nowLevel = 1;
            PlayerInfoMgr.AddCoins(-PlayerInfoMgr.playerCoins);
            data.coreData.Reset();
            data.fishData.enableFishExp += data.fishData.totalFishExp;
            data.fishData.totalFishExp = 0;
            DataClassHandler<GameData>.Save();

            TSingleton<EventSystem>.S.Send(EventID.NewGame);
            TMonoSingleton<FishMgr>.S.ResetMapFish();
        }
    }
}
