using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Loads assets from Resources for one owner (its name is for the log only).
    /// </summary>
    public class ResLoader
    {
        private readonly string m_Name;

        private ResLoader(string name)
        {
            m_Name = name;
        }

        public string name
        {
            get { return m_Name; }
        }

        public static ResLoader Allocate(string name = null)
        {
            return new ResLoader(name);
        }

        /// <summary>
        /// The view, material or text asset Resources "&lt;assetName&gt;", or null.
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
