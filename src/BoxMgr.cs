/*
 * Spawns coin, gem and equipment boxes on separate countdown timers. BoxMgr owns three BoxHandler
 * objects; Tick feeds frame time to each, and gameplay events advance some timers early through
 * OnBoost. When a countdown runs out, the handler restarts it at its scaled period and calls a
 * create method. That method asks FishMgr for a box only while the saved box count is below
 * MAX_BOX_NUM, so when the box count has reached that limit the cycle is skipped. A skill value
 * shortens every period through SetTimeRate.
 */
using UnityEngine;
using Ixberex;
using System;

namespace SydaTia.Game
{
    public class BoxMgr : TSingleton<BoxMgr>
    {
        BoxHandler m_CoinBoxHandler;
        BoxHandler m_GemBoxHandler;
        BoxHandler m_ItemHandler;//装备箱

        public BoxMgr()
        {

        }

        public void Init()
        {
            // Periods come from the const table with a default of 0; a handler whose period is 0
            // never counts down, because OnBoost acts only while its timer is above zero.
            m_CoinBoxHandler = new BoxHandler(BoxTypeEnum.Coin, CreateCoinBox, TDConstTable.QueryFloat<ConstType>(ConstType.COIN_BOX_SPAWNTIME, 0));
            m_GemBoxHandler = new BoxHandler(BoxTypeEnum.Gem, CreateGemBox, TDConstTable.QueryFloat<ConstType>(ConstType.GEM_BOX_SPAWNTIME, 0));
            m_ItemHandler = new BoxHandler(BoxTypeEnum.Equipment, CreateItemBox, TDConstTable.QueryFloat<ConstType>(ConstType.EQUIP_BOX_SPAWNTIME, 0)); //装备箱
            TSingleton<EventSystem>.S.Register(EventID.OnBossCatch, OnBossCatch);
            TSingleton<EventSystem>.S.Register(EventID.OnGemAdd, OnGemAdd);
            TSingleton<EventSystem>.S.Register(EventID.OnMapLevelUp, OnMapLvlUp);
            TSingleton<EventSystem>.S.Register(EventID.OnCoreItemLevelUp, OnCoreItemLevelUp);
            // Called once here so the skill-based rate applies from the first reset; Tick needs
            // Init to have run, since the handlers are null before it.
            OnCoreItemLevelUp();
        }

        public void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMapLevelUp, OnMapLvlUp);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGemAdd, OnGemAdd);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnBossCatch, OnBossCatch);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoreItemLevelUp, OnCoreItemLevelUp);
        }

        void CreateCoinBox()
        {
            if (DataClassHandler<GameData>.data.boxData.GetBoxes().Count < TDConstTable.QueryInt<ConstType>(ConstType.MAX_BOX_NUM, 0))
            {
                TMonoSingleton<FishMgr>.S.CreateBox(BoxTypeEnum.Coin);
            }
        }

        void CreateGemBox()
        {
            if (DataClassHandler<GameData>.data.boxData.GetBoxes().Count < TDConstTable.QueryInt<ConstType>(ConstType.MAX_BOX_NUM, 0))
            {
                TMonoSingleton<FishMgr>.S.CreateBox(BoxTypeEnum.Gem);
            }
        }

        void CreateItemBox()
        {
            if (DataClassHandler<GameData>.data.boxData.GetBoxes().Count < TDConstTable.QueryInt<ConstType>(ConstType.MAX_BOX_NUM, 0))
            {
                TMonoSingleton<FishMgr>.S.CreateBox(BoxTypeEnum.Equipment);
            }
        }

        public void Tick(float deltaTime)
        {
            m_CoinBoxHandler.OnTick(deltaTime);
            m_GemBoxHandler.OnTick(deltaTime);
            m_ItemHandler.OnTick(deltaTime);
        }

        void OnMapLvlUp(int key, params object[] param)
        {
            if (m_CoinBoxHandler != null)
                m_CoinBoxHandler.OnBoost(60);
            if (m_ItemHandler != null)
                m_ItemHandler.OnBoost(60);
        }

        void OnGemAdd(int key, params object[] param)
        {
            if (param != null && param.Length > 0 && m_GemBoxHandler != null)
            {
                float value = float.Parse(param[0].ToString());
                // Only a negative value advances the gem timer, by ten times its size: -3 skips 30
                // seconds.
                if (value < 0)
                    m_GemBoxHandler.OnBoost(value * -10);
            }
        }

        void OnBossCatch(int key, params object[] param)
        {
            if (m_CoinBoxHandler != null)
                m_CoinBoxHandler.OnBoost(60);
        }

        void OnCoreItemLevelUp(int key = 0, params object[] param)
        {
            // Skill 1031 is a percentage cut in spawn period: a value of 20 gives rate 0.8, so a
            // 100-second period becomes 80 from the next reset.
            float value = (100 - float.Parse(TSingleton<SkillMgr>.S.GetValueById(1031).ToString())) / 100f;
            m_CoinBoxHandler.SetTimeRate(value);
            m_GemBoxHandler.SetTimeRate(value);
            m_ItemHandler.SetTimeRate(value);
        }
    }

    public class BoxHandler
    {

        BoxTypeEnum m_Type;
        float m_Timer;
        float m_TotalTime;
        Action m_Callback;
        /// <summary>
        /// Scales the period at each reset; changing it leaves a countdown already in progress
        /// untouched.
        /// </summary>
        float m_TimeRate = 1;

        public BoxHandler(BoxTypeEnum type, Action callback, float time)
        {
            m_Type = type;
            m_Callback = callback;
            // m_TimeRate is still 1 here, so m_TotalTime equals the configured time and the rate
            // is applied only in ResetTimer.
            m_TotalTime = time * m_TimeRate;
            ResetTimer();
        }

        void ResetTimer()
        {
            m_Timer = m_TotalTime * m_TimeRate;
        }

        public void SetTimeRate(float rate)
        {
            m_TimeRate = rate;
        }

        public void OnTick(float deltaTime)
        {
            OnBoost(deltaTime);
        }

        public void OnBoost(float time)
        {
            // Overshoot is dropped: with 10 seconds left, a 60-second boost fires the callback
            // once and the new countdown starts at the full scaled period. The timer is reset
            // before the callback runs.
            if (m_Timer > 0)
            {
                m_Timer -= time;
                if (m_Timer <= 0)
                {
                    ResetTimer();
                    if (m_Callback != null)
                    {
                        m_Callback();
                    }
                }
            }
        }
    }
}
