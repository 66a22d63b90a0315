using UnityEngine;
using Ixberex;
using Spine.Unity;

namespace SydaTia.Game
{
    /// <summary>
    /// On the root of every fish view: the swimming skeleton (animUp), the shadow skeleton shown
    /// in high quality, and the shadow sprite.
    /// </summary>
    public class FishAnimBinder : MonoBehaviour
    {
        public SkeletonAnimation animUp;
        [SerializeField] private SkeletonAnimation m_AnimShadow;
        [SerializeField] private SpriteRenderer m_Renderer;

        private bool m_ShadowOn = true;
        private bool m_HighQuality = true;

        /// <summary>
        /// The art is missing, so the animation asset's name is the looping animation played.
        /// </summary>
        public void LoadAnim(ResLoader loader, string shadowAnim, string anim, float needScale)
        {
            animUp.AnimationState.TimeScale = 1;
            animUp.AnimationState.SetAnimation(0, anim, true);
            if (needScale > 0)
                animUp.transform.localScale = new Vector3(needScale, needScale, 1);
            m_AnimShadow.AnimationState.SetAnimation(0, shadowAnim, true);
        }

        public void LoadSprite(ResLoader loader, string spriteName)
        {
            m_Renderer.sprite = loader.FindSprite("BundleSpritesData", spriteName);
        }

        public void SetShadowState(bool show)
        {
            m_ShadowOn = show;
            RefreshShadow();
        }

        public void SwitchQuality(bool isHigh)
        {
            m_HighQuality = isHigh;
            RefreshShadow();
        }

        private void RefreshShadow()
        {
            m_Renderer.gameObject.SetActive(m_ShadowOn);
            m_AnimShadow.gameObject.SetActive(m_ShadowOn && m_HighQuality);
        }
    }
}
