/*
 * Runs a boss fish that takes several knife hits instead of one. Start raises the boss flag in
 * FishMgr, reads max HP and slows the steering agent. It also creates a world-space HP slider,
 * makes every other fish evade the boss, and switches water color, noise and music. Each knife
 * contact deals one damage roll in OnKnifeHit, and AfterKnifeHit keeps m_IsHited set while the
 * knife stays on the boss. At zero HP the boss is caught through OnCatched; if it is destroyed
 * while still underwater, OnDesotrySelf sends the boss-miss event and restores the environment.
 */
using System;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class BossFish : Fish
    {
        double m_Hp;
        double m_MaxHp;

        private HPSliderHandler m_HpSlider;
        private bool m_IsHited;
        /// <summary>
        /// Timer id for the repeating warning; -1 means no timer is posted, and only positive ids
        /// are cancelled.
        /// </summary>
        private int m_WarningTimer = -1;

        public BossFish(ResLoader loader, string prefeb, int id, Vector3 pos, Vector3 endpos) : base(loader, prefeb, id, pos, endpos)
        {
        }

        protected override void Start()
        {
            base.Start();
            TMonoSingleton<FishMgr>.S.IsBossing = true;
            // fishHp must parse as a number, or double.Parse throws. m_MaxHp sizes the slider
            // created in BindHpSlider.
            m_Hp = m_MaxHp = double.Parse(m_Data.fishHp);
            m_Width = 1.6f;
            m_Move.SteerAgent.Mass = 20;
            m_Move.SteerAgent.MaxVelocity = 0.7f;
            BindHpSlider();
            if (m_WarningTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_WarningTimer);
            }
            // Each time this timer fires, OnWarning reapplies the evade target to the fish list as
            // it stands then, and AddEvade reuses any Evade component already on a fish.
            m_WarningTimer = TMonoSingleton<Timer>.S.Post2Scale(new Run<int>(OnWarning), 1, -1);
            AddFishFocus(true);
            TMonoSingleton<EffectControl>.S.ChangeWaterColor(TSingleton<ColorModule>.S.GetEffectColorByIndex(1), 0.5f);
            TMonoSingleton<EffectControl>.S.ShowWaterNoise(true, 1.0f);
            TMonoSingleton<AudioMgr>.S.PlayBg("Music_boss");
        }

        public override void Tick(float dt)
        {
            base.Tick(dt);
        }

        protected override void OnKnifeHit()
        {
            // A hit counts once per contact, because AfterKnifeHit keeps this flag set while the
            // boss is underwater and within m_Width of the knife node.
            if (m_IsHited)
                return;

            int rand = RandomHelper.Range(0, 100);
            int critRate = int.Parse(TSingleton<SkillMgr>.S.GetValueById(1041).ToString());
            // Base damage grows with enableFishExp: a value of 5 gives 5 * 10 + 100 = 150.
            int damageVal = DataClassHandler<GameData>.data.fishData.enableFishExp * 10 + 100;

            bool isCrit = rand < critRate;

            if (isCrit)
            {
                float critMultiplier = (200 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1040).ToString())) / 100.0f;
                // The crit factor is (200 + skill 1040) / 100, applied in thousandths with integer
                // math: with 1040 = 50 the factor 2.5 becomes 2500, and 150 * 2500 / 1000 gives
                // 375.
                damageVal = damageVal * (int)(critMultiplier * 1000) / 1000;
            }
            WorldUIPanel.S.CreateHurtText(m_Model.TrsModel, isCrit, damageVal.ToString());


            m_Hp -= damageVal;
            m_HpSlider.Refesh(m_Hp);
            if (m_Hp <= 0)
            {
                m_Hp = 0;
                // Clearing isUnderWater makes OnDesotrySelf skip the boss-miss event and
                // environment reset, which OnCatched performs instead.
                isUnderWater = false;
                UnBindHpSlider();
                OnCatched(false, 2.5f);
                TMonoSingleton<EffectControl>.S.PlayBigFishEffect(m_Model.TrsModel, Vector3.zero);
                m_Model.ObjModel.transform.localRotation = Quaternion.identity;
                m_Anim.PlayCatchAnim(2.5f);
            }
            m_IsHited = true;
        }

        protected override void AfterKnifeHit()
        {
            // Distance uses only x and y, since both positions become Vector2; m_Width is the 1.6
            // set in Start.
            if (isUnderWater && Vector2.Distance(m_Model.TrsModel.position, m_Knife.Nood.transform.position) < m_Width)
                m_IsHited = true;
            else
                m_IsHited = false;
        }

        protected override void OnDesotrySelf()
        {
            TMonoSingleton<FishMgr>.S.IsBossing = false;
            if (m_WarningTimer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_WarningTimer);
                m_WarningTimer = -1;
            }
            AddFishFocus(false);
            if (isUnderWater)
            {
                // Still underwater at destruction means the boss was not caught, so the water
                // color goes back to the current level's and the normal music returns.
                TSingleton<EventSystem>.S.Send(EventID.OnBossMiss);
                TMonoSingleton<EffectControl>.S.ChangeWaterColor(DataClassHandler<GameData>.data.nowLevel, 0.5f);
                TMonoSingleton<EffectControl>.S.ShowWaterNoise(false);
                TMonoSingleton<AudioMgr>.S.PlayBg("Music_bg");
            }
            UnBindHpSlider();
            base.OnDesotrySelf();
        }

        public override void OnCatched(bool needface = true, float dur = 0.8f)
        {
            base.OnCatched(needface, dur);
            TSingleton<EventSystem>.S.Send(EventID.OnBossCatch);
            TMonoSingleton<EffectControl>.S.ChangeWaterColor(DataClassHandler<GameData>.data.nowLevel, 0.5f);
            TMonoSingleton<EffectControl>.S.ShowWaterNoise(false);
            TMonoSingleton<AudioMgr>.S.PlayBg("Music_bg");
        }

        protected override void DisposeGC()
        {
            base.DisposeGC();
            m_HpSlider = null;
        }

        private void BindHpSlider()
        {
            m_HpSlider = WorldUIPanel.S.CreateHpSlider(m_Model.TrsModel, m_MaxHp);
        }

        private void UnBindHpSlider()
        {
            WorldUIPanel.S.RecycleHpSlider(m_HpSlider);
        }

        private void OnWarning(int count)
        {
            AddFishFocus(true);
        }

        private void AddFishFocus(bool state)
        {
            TMonoSingleton<FishMgr>.S.Fishs.ForEach(p => {
                if (p != this)
                {
                    if (state)
                        p.modelMove.AddEvade(this);
                    else
                        p.modelMove.RemoveEvade();
                }
            });
        }
    }
}
