using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// World-space texts and bars over the fish: the coin score, the boss's hurt numbers and its
    /// hp bar, all taken from the object pool.
    /// </summary>
    public class WorldUIPanel : TMonoSingleton<WorldUIPanel>
    {
        private const float TEXT_RISE = 1.0f;
        private const float TEXT_TIME = 0.8f;
        private const float CRIT_SCALE = 1.5f;
        private static readonly Color m_CritColor = new Color(1f, 0.3f, 0.2f, 1f);

        public void CreateScoreText(Transform target, string text)
        {
            ShowFloatText("ScoreText", target, text, Color.white, 1f);
        }

        /// <summary>
        /// A crit shows larger and in red, so it stands apart from the plain hits.
        /// </summary>
        public void CreateHurtText(Transform target, bool isCrit, string text)
        {
            ShowFloatText("HurtText", target, text, isCrit ? m_CritColor : Color.white, isCrit ? CRIT_SCALE : 1f);
        }

        public HPSliderHandler CreateHpSlider(Transform target, double maxHp)
        {
            GameObject go = GameObjectPoolMgr.S.Allocate("HpSlider");
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            HPSliderHandler handler = go.GetComponent<HPSliderHandler>();
            handler.Bind(target, maxHp);
            return handler;
        }

        /// <summary>
        /// A handler already recycled (or none) is ignored, so a boss may call this twice.
        /// </summary>
        public void RecycleHpSlider(HPSliderHandler handler)
        {
            if (handler == null || !handler.isBound)
            {
                return;
            }
            handler.Bind(null, 0);
            GameObjectPoolMgr.S.Recycle(handler.gameObject);
        }

        private void ShowFloatText(string prefab, Transform target, string content, Color color, float scale)
        {
            GameObject go = GameObjectPoolMgr.S.Allocate(prefab);
            Text text = go.GetComponent<Text>();
            go.transform.SetParent(transform);
            go.transform.position = target.position;
            go.transform.localScale = Vector3.one * scale;
            text.text = content;
            text.color = color;
            go.transform.DOLocalMoveY(go.transform.localPosition.y + TEXT_RISE, TEXT_TIME);
            text.DOFade(0, TEXT_TIME).OnComplete(() =>
            {
                GameObjectPoolMgr.S.Recycle(go);
            });
        }
    }
}
