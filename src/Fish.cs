/*
 * Builds an ordinary fish from its table row. The constructor attaches a model, a straight-line
 * mover toward endpos and an animation component, in that order because the mover and animation
 * read the loaded model. Start picks a swim speed, or collects the fish at once if no steering
 * agent exists. OnCatched plays the catch animation, hands the fish to FishMgr, and credits coins
 * scaled by several skill values, with a chance of a further multiplier.
 */
using System.Collections;
using UnityEngine;
using Ixberex;
using Spine;
using DG.Tweening;

namespace SydaTia.Game
{
    public class Fish : EntityInWater
    {
        protected bool m_IsGroup;
        protected TDFish m_Data;
        protected FishAnim m_Anim;

        public Fish(ResLoader loader, string prefeb, int id, Vector3 pos, Vector3 endpos, bool isGroup = false) : base(loader)
        {
            m_Data = TDFishTable.GetData(id);
            m_IsGroup = isGroup;
            m_Model = AddComponent<FishModel>(new FishModel(loader));
            (m_Model as FishModel).LoadModelObject(prefeb, m_Data, pos);
            m_Move = AddComponent<InWaterMove>(new InWaterMove(m_Model.ObjModel));
            m_Move.LoadMove(endpos, InWaterMoveType.Line);
            m_Anim = AddComponent<FishAnim>(new FishAnim(m_Model as FishModel, m_Data, loader));
        }

        public EntityModel modelCtrl { get { return m_Model; } }
        public FishAnim FishAnim { get { return m_Anim; } }

        public int GetID()
        {
            return m_Data.id;
        }

        protected override void Start()
        {
            base.Start();
            if (m_Move != null && m_Move.SteerAgent != null)
            {
                if (!m_IsGroup)
                    m_Move.SteerAgent.MaxVelocity = RandomHelper.Range(0.8f, 2f);
                else
                    m_Move.SteerAgent.MaxVelocity = 1f;
            }
            else
            {
                isUnderWater = false;
                // Reached when the model object or its SteeringAgent could not be set up, so the
                // fish is taken out of play through FishMgr instead of swimming.
                TMonoSingleton<FishMgr>.S.GetFish(this, true, 0.6f);
            }
            // BossFish runs this first and then sets its own larger width.
            m_Width = 0.35f;
        }

        protected override void OnDesotrySelf()
        {
            base.OnDesotrySelf();
            if (m_Model != null && m_Model.ObjModel != null)
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_Model.ObjModel);
            }
        }

        protected override void DisposeGC()
        {
            base.DisposeGC();
            m_Model = null;
            m_Anim = null;
            m_Data = null;
        }

        public override void OnCatched(bool needface = true, float dur = 0.8F)
        {
            base.OnCatched(needface, dur);
            m_Anim.PlayCatchAnim(dur);
            m_Move.EnableAutoRotate(false);
            (m_Model as FishModel).modelRenderer.SetShadowState(false);
            int doubleCoinProb = int.Parse(TSingleton<SkillMgr>.S.GetValueById(1039).ToString());
            int rand = RandomHelper.Range(0, 100);
            TMonoSingleton<FishMgr>.S.GetFish(this, needface, dur);
            BigInteger val = m_Data.FishVal;
            if (m_Data.id == TDConstTable.QueryInt<ConstType>(ConstType.GOLDEN_FISH_ID, 0))
            {
                // The golden fish is worth its own value times the value of the most valuable fish
                // FishMgr reports.
                val = val * TDFishTable.GetData(TMonoSingleton<FishMgr>.S.GetMostValuableFishId()).FishVal;
            }
            float totalCoinGet = (100 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1021).ToString())) / 100.0f;
            float totalCoinBonus = (100 + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1035).ToString()) + DataClassHandler<GameData>.data.fishData.enableFishExp + (DataClassHandler<GameData>.data.spinBonusRate - 1) * 100) / 100f;
            totalCoinBonus *= 10000;
            totalCoinGet *= 10000;
            // Both multipliers are scaled by 10000 and truncated to int so the BigInteger math
            // stays integral. Example: value 1000 and skill 1021 = 20 give 12000; skill 1035 = 0,
            // enableFishExp = 10 and spinBonusRate = 1 give 11000; 1000 * 12000 * 11000 / 10000 /
            // 10000 = 1320.
            val = val * ((int)totalCoinGet) * ((int)totalCoinBonus) / 10000 / 10000;
            // doubleCoinProb from skill 1039 is compared against a roll from Range(0, 100); on
            // success the coins are multiplied by (200 + skill 1040) / 100 in thousandths.
            if (doubleCoinProb > rand)
            {
                float doublRate = (200.0f + float.Parse(TSingleton<SkillMgr>.S.GetValueById(1040).ToString())) / 100f;
                val = val * (int)(doublRate * 1000) / 1000;
            }
            PlayerInfoMgr.AddCoins(val);
            WorldUIPanel.S.CreateScoreText(m_Model.TrsModel, BigIntToShortHelper.BigToShortString(val, BigIntToShortHelper.ShortType.ShortLine, string.Empty));
        }

        IEnumerator DoubleFish(BigInteger value)
        {
            yield return new WaitForSeconds(0.03f);
            PlayerInfoMgr.AddCoins(value);

            WorldUIPanel.S.CreateScoreText(m_Model.TrsModel, BigIntToShortHelper.BigToShortString(value, BigIntToShortHelper.ShortType.ShortLine, string.Empty));
        }
    }
}
