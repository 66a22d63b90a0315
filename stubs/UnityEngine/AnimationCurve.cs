// Stand-in for the Unity engine: UnityEngine.AnimationCurve (the game only keeps one as a serialized field).
namespace UnityEngine
{
    public sealed class AnimationCurve
    {
    }
}
