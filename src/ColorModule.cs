using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Fixed colours for effects: 0 the plain water tint, 1 the boss water.
    /// </summary>
    public class ColorModule : TSingleton<ColorModule>
    {
        private static readonly string[] m_EffectColors = { "#FFFFFF", "#C0504D" };

        public Color GetEffectColorByIndex(int index)
        {
            if (index < 0 || index >= m_EffectColors.Length)
            {
                return Color.white;
            }
            return m_EffectColors[index].HexToColor();
        }
    }
}
