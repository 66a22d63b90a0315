// Stand-in for the Unity engine: UnityEngine.ParticleSystem (nothing is emitted; it records that it plays).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
