// Stand-in for the Unity engine: UnityEngine.KeyCode (Unity's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }
}
