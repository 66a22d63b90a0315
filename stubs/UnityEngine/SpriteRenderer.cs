// Stand-in for the Unity engine: UnityEngine.SpriteRenderer (nothing is drawn; it holds its sprite and colour).
namespace UnityEngine
{
    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public int sortingOrder { get; set; }
    }
}
