// Stand-in for the Unity engine: UnityEngine.Assertions (only named by a using line).
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
