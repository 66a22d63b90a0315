/*
 * Drives a fish's Spine animation through the FishAnimBinder found on its model object. Start
 * loads the animation data named in the fish table row, PlayCatchAnim switches to the caught clip,
 * and a completion callback can be attached and later detached.
 */
using UnityEngine;
using Ixberex;
using Spine;
using Spine.Unity;

namespace SydaTia.Game
{
    public class FishAnim : BaseComponent
    {
        FishAnimBinder m_AnimBinder;
        TDFish m_Data;
        ResLoader m_Loader;

        AnimationState.TrackEntryDelegate m_Callback;

        public FishAnim(FishModel model, TDFish data,ResLoader loader)
        {
            m_Data = data;
            m_AnimBinder = model.modelRenderer;
            m_Loader = loader;
        }

        public override void Start()
        {
            base.Start();
            m_AnimBinder.LoadAnim(m_Loader, m_Data.fishAnimationShadow, m_Data.fishAnimation,m_Data.needScale);
        }

        public void PlayCatchAnim(float dur)
        {
            if (m_AnimBinder != null)
            {
                m_AnimBinder.SetShadowState(false);
                float time = m_AnimBinder.animUp.AnimationState.SetAnimation(0, m_Data.caughtAnim, false).AnimationTime;
                time = 1;
                // The time scale ends up as 1 / dur, so a 2.5-second catch plays at 0.4 speed.
                m_AnimBinder.animUp.AnimationState.TimeScale = time / dur;
            }
        }

        public void FaceToDir(Vector3 dir)
        {
            if(m_AnimBinder != null)
                m_AnimBinder.animUp.transform.rotation = Quaternion.LookRotation(m_AnimBinder.transform.forward, dir);
        }

        public void SetUpFinishCallback(AnimationState.TrackEntryDelegate onComplete)
        {
            // Only the last delegate passed here is kept, so OnDestory removes that one from
            // Complete.
            m_Callback = onComplete;
            m_AnimBinder.animUp.AnimationState.Complete += onComplete;
        }

        public override void OnDestory()
        {
            base.OnDestory();
            if (m_Callback != null)
            {
                m_AnimBinder.animUp.AnimationState.Complete -= m_Callback;
            }
        }
    }
}
