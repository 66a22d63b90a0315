// Stand-in for the Unity engine: UnityEngine.SceneManagement (only named by a using line; the game has one scene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
