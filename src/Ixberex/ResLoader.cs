using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Loads assets from Resources for one owner (its name is not used).
    /// </summary>
    public class ResLoader
    {
        private ResLoader()
        {
        }

        public static ResLoader Allocate(string name = null)
        {
            return new ResLoader();
        }

        /// <summary>
        /// The material Resources "&lt;assetName&gt;", or null.
        /// </summary>
        public Object LoadSync(string assetName)
        {
            return Resources.Load(assetName);
        }

        /// <summary>
        /// The sprite spriteName of the atlas atlasName (Resources "&lt;atlasName&gt;/&lt;spriteName&gt;";
        /// a null atlas looks up spriteName alone).
        /// </summary>
        public Sprite FindSprite(string atlasName, string spriteName)
        {
            if (string.IsNullOrEmpty(spriteName))
            {
                return null;
            }
            string path = string.IsNullOrEmpty(atlasName) ? spriteName : atlasName + "/" + spriteName;
            return Resources.Load<Sprite>(path);
        }
    }
}
