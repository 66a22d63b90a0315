// Stand-in for the Spine runtime: Spine.Unity.SkeletonAnimation, advancing its AnimationState each frame
// (nothing is drawn).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public AnimationState AnimationState { get; } = new AnimationState();

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
