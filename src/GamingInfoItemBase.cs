/*
 * Fills a reusable tile with a background sprite, an optional icon and an optional caption, and
 * binds its button to one click action. The three fill methods share one pattern: set the
 * background, hide the icon and caption, then show each again only when a value for it is given.
 * Because of this, a tile reused for new content never keeps an old icon or text. The sprites come
 * from a panel, from a resource loader, or from another tile that is already filled.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GamingInfoItemBase : MonoBehaviour
    {
        public Button btnClick;
        public Image imgBG;
        public Image imgIcon;
        public Text txtProgress;

        #region api
        /// <summary>
        /// Each call replaces every earlier listener, so the button runs only the latest callback.
        /// A null callback leaves the existing binding as it is.
        /// </summary>
        public void SetItem(UnityAction callback)
        {
            if (this.btnClick != null && callback != null)
            {
                this.btnClick.onClick.RemoveAllListeners();
                this.btnClick.onClick.AddListener(callback);
            }
        }
        /// <summary>
        /// The background is looked up with true as the second argument and the icon with false. A
        /// null or empty icon or text leaves that element hidden.
        /// </summary>
        public void SetTitleIcon(AbstractPanel panel, string bg, string icon = null, string text = null)
        {
            this.imgBG.sprite = panel.FindSprite(bg, true);
            this.txtProgress.gameObject.SetActive(false);
            this.imgIcon.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(text))
            {
                this.txtProgress.gameObject.SetActive(true);
                this.txtProgress.text = text;
            }
            if (!string.IsNullOrEmpty(icon))
            {
                this.imgIcon.gameObject.SetActive(true);
                this.imgIcon.sprite = panel.FindSprite(icon, false);
            }
        }
        /// <summary>
        /// Copies what another tile currently shows: text only if shown and non-empty, icon only if
        /// shown with its sprite set.
        /// </summary>
        public void ItemClone(GamingInfoItemBase baseItem)
        {
            if (baseItem == null)
            {
                Log.w("No base Item.");
                return;
            }
            this.imgBG.sprite = baseItem.imgBG.sprite;
            this.imgIcon.gameObject.SetActive(false);
            this.txtProgress.gameObject.SetActive(false);
            if (baseItem.txtProgress.gameObject.activeSelf && !string.IsNullOrEmpty(baseItem.txtProgress.text))
            {
                this.txtProgress.gameObject.SetActive(true);
                this.txtProgress.text = baseItem.txtProgress.text;
            }
            if (baseItem.imgIcon.gameObject.activeSelf && baseItem.imgIcon.sprite != null)
            {
                this.imgIcon.gameObject.SetActive(true);
                this.imgIcon.sprite = baseItem.imgIcon.sprite;
            }
        }
        /// <summary>
        /// Both sprites are read from the loader's "SideSpritesData" atlas, and the title becomes
        /// the caption.
        /// </summary>
        public void ItemClone(ResLoader loader, string bgimage, string iconimage, string title)
        {
            this.imgBG.sprite = loader.FindSprite("SideSpritesData", bgimage);
            this.imgIcon.gameObject.SetActive(false);
            this.txtProgress.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(title))
            {
                this.txtProgress.gameObject.SetActive(true);
                this.txtProgress.text = title;
            }
            if (!string.IsNullOrEmpty(iconimage))
            {
                this.imgIcon.gameObject.SetActive(true);
                this.imgIcon.sprite = loader.FindSprite("SideSpritesData", iconimage);
            }
        }
        #endregion

        /// <summary>
        /// Drops the listener that SetItem added, once the tile is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if(this.btnClick != null)
            {
                this.btnClick.onClick.RemoveAllListeners();
            }
        }
    }
}
