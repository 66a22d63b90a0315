// Stand-in for the Spine runtime: Spine.Unity.SkeletonAnimation, advancing its AnimationState each frame
// (nothing is drawn).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        private AnimationState m_State;

        public AnimationState AnimationState
        {
            get { return m_State ?? (m_State = new AnimationState()); }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
