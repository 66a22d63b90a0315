// Stand-in for the Unity engine: UnityEngine.ParticleSystem (nothing is emitted).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }
}
