/*
 * Owns the scene's water sprite and its noise overlay, both created from Resources when the
 * singleton initialises. The water is tinted to the current map's colour at start and on every new
 * game. Other code calls in for short effects: water tint changes, noise fades, a pooled burst
 * recycled after a fixed time, and pooled gems that tween to a UI target and then run a callback.
 * A high/low quality flag kept in PlayerPrefs can be toggled and is pushed to the fish animation
 * binders under FishMgr's fish root.
 */
using System;
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Scene effects: the water's tint and noise, the quality switch, the big catch burst and the
    /// gems that fly to the gem counter.
    /// </summary>
    public class EffectControl : TMonoSingleton<EffectControl>
    {
        /// <summary>
        /// The stored quality is 1 for high and 0 for low; a missing value counts as 1.
        /// </summary>
        private const string QUALITY_KEY = "Quailty123123";
        private const int BIG_GEM_COUNT = 5;
        /// <summary>
        /// With five gems 0.08 s apart, the last gem starts 0.32 s after the first.
        /// </summary>
        private const float BIG_GEM_INTERVAL = 0.08f;
        /// <summary>
        /// Seconds a pooled burst stays out before it is recycled.
        /// </summary>
        private const float BIG_FISH_EFFECT_TIME = 1.5f;

        private SpriteRenderer m_Water;
        private SpriteRenderer m_WaterNoise;
        /// <summary>
        /// Raised by every ChangeWaterColor call. A running tween writes the colour only while its
        /// captured version is still current, so a newer call silences older tweens without
        /// stopping them.
        /// </summary>
        private int m_ColorVersion;

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            GameObject water = Instantiate(Resources.Load<GameObject>("Water"), transform);
            water.name = "Water";
            m_Water = water.GetComponent<SpriteRenderer>();
            m_WaterNoise = water.transform.Find("Noise").GetComponent<SpriteRenderer>();
            EventSystem.S.Register(EventID.NewGame, OnNewGame);
            // Called directly so the map colour is applied at once, with zero duration, instead of
            // waiting for the first NewGame event.
            OnNewGame(0);
        }

        private void OnNewGame(int key, params object[] param)
        {
            ChangeWaterColor(GameData.data.nowLevel, 0);
        }

        /// <summary>
        /// Flips the stored quality between high (1) and low (0) and passes it to every fish.
        /// </summary>
        public void SwitchQuality()
        {
            // Reads the stored value and inverts it. A stored 1, or no value, gives isHigh false
            // and stores 0; a stored 0 gives isHigh true and stores 1.
            bool isHigh = PlayerPrefs.GetInt(QUALITY_KEY, 1) != 1;
            PlayerPrefs.SetInt(QUALITY_KEY, isHigh ? 1 : 0);
            Transform fishRoot = FishMgr.S.trsFishRoot;
            // Only direct children of the fish root that carry a FishAnimBinder receive the new
            // setting.
            for (int i = 0; i < fishRoot.childCount; i++)
            {
                FishAnimBinder binder = fishRoot.GetChild(i).GetComponent<FishAnimBinder>();
                if (binder != null)
                {
                    binder.SwitchQuality(isHigh);
                }
            }
        }

        /// <summary>
        /// Tints the water with the map's water colour.
        /// </summary>
        public void ChangeWaterColor(int mapId, float duration)
        {
            ChangeWaterColor(TDMapTable.GetData(mapId).waterColor.HexToColor(), duration);
        }

        /// <summary>
        /// A newer call takes over from a tint still under way.
        /// </summary>
        public void ChangeWaterColor(Color color, float duration)
        {
            // The version is raised even for an instant set, so an instant change also stops a
            // tween that is still running from overwriting it.
            int version = ++m_ColorVersion;
            if (duration <= 0)
            {
                m_Water.color = color;
                return;
            }
            // The start colour is captured now. A tween that takes over mid-way therefore starts
            // from the partly tinted colour, not from the old target.
            Color from = m_Water.color;
            float t = 0;
            DOTween.To(() => t, x =>
            {
                t = x;
                if (version == m_ColorVersion)
                {
                    m_Water.color = Color.Lerp(from, color, t);
                }
            }, 1, duration);
        }

        public void ShowWaterNoise(bool show, float duration = 0.5f)
        {
            // Killing pending tweens also drops a pending hide's OnComplete, so showing right
            // after hiding is not deactivated by the earlier hide.
            m_WaterNoise.DOKill();
            if (show)
            {
                m_WaterNoise.gameObject.SetActive(true);
                m_WaterNoise.DOFade(1, duration);
            }
            else
            {
                // The object is deactivated only once the fade-out finishes.
                m_WaterNoise.DOFade(0, duration).OnComplete(() =>
                {
                    m_WaterNoise.gameObject.SetActive(false);
                });
            }
        }

        public void PlayBigFishEffect(Transform target, Vector3 offset)
        {
            GameObject go = GameObjectPoolMgr.S.Allocate("BigFishEffect");
            go.transform.SetParent(transform);
            // The position is set in world space after parenting, so the burst appears at the
            // target plus the offset.
            go.transform.position = target.position + offset;
            go.GetComponent<ParticleSystem>().Play();
            // The pooled burst is returned after BIG_FISH_EFFECT_TIME.
            Timer.S.Post2Scale(count =>
            {
                GameObjectPoolMgr.S.Recycle(go);
            }, BIG_FISH_EFFECT_TIME);
        }

        /// <summary>
        /// One gem flies from sourcePos (world) to targetLocalPos in target's parent; onLand runs
        /// when it arrives.
        /// </summary>
        public void PlayGetDiamondEffect(Transform target, Vector3 sourcePos, Vector3 targetLocalPos, Action onLand, float duration)
        {
            FlyGem(target, sourcePos, targetLocalPos, duration, 0, onLand);
        }

        /// <summary>
        /// A stream of gems; onLand runs once, when the last one arrives.
        /// </summary>
        public void PlayGetDiamondBigEffect(Transform target, Vector3 sourcePos, Vector3 targetLocalPos, Action onLand, float duration)
        {
            for (int i = 0; i < BIG_GEM_COUNT; i++)
            {
                // Only the gem with index 4 gets onLand. It starts 0.32 s late and every gem has
                // the same duration, so it lands last.
                FlyGem(target, sourcePos, targetLocalPos, duration, i * BIG_GEM_INTERVAL, i == BIG_GEM_COUNT - 1 ? onLand : null);
            }
        }

        private void FlyGem(Transform target, Vector3 sourcePos, Vector3 targetLocalPos, float duration, float delay, Action onLand)
        {
            GameObject go = GameObjectPoolMgr.S.Allocate("GemFly");
            // Parented to the target's parent so targetLocalPos is in the same space as the
            // target's own local position; the gem starts from the world position sourcePos.
            go.transform.SetParent(target.parent);
            go.transform.position = sourcePos;
            // Scale is reset because a pooled gem may carry a scale from its previous parent.
            go.transform.localScale = Vector3.one;
            go.transform.DOLocalMove(targetLocalPos, duration).SetDelay(delay).OnComplete(() =>
            {
                // The gem is recycled before onLand runs.
                GameObjectPoolMgr.S.Recycle(go);
                if (onLand != null)
                {
                    onLand();
                }
            });
        }
    }
}
