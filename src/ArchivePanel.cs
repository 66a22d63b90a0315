/*
 * Builds the caught-fish book once, on init. It clones the row template once per TDFishTable row,
 * then fills in each row's icon, translated name and star count. Each time the panel opens, only
 * the Caught labels are refreshed, from the saved caught ids. Rows are kept in table order, so
 * item i always belongs to TDFishTable.dataList[i]. Closing, by the button or the back key, plays
 * the click sound and starts the hide animation; when the animation ends the panel closes itself.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The caught-fish book: one row per TDFishTable row, cloned from m_ItemPrefeb, whose children
    /// are "Icon" (Image), "Name" (Text), "Star" (Text) and "Caught" (Text: whether it was caught).
    /// </summary>
    public class ArchivePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Transform m_ItemRoot;
        [SerializeField]
        private GameObject m_ItemPrefeb;

        /// <summary>
        /// Index-aligned with TDFishTable.dataList; OnPanelOpen uses the same index for both lists.
        /// </summary>
        private List<GameObject> m_Items = new List<GameObject>();
        private ResLoader m_Loader;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(CloseSelf);
            // Sprites are looked up through this loader, in the "ArchiveSpritesData" set.
            m_Loader = ResLoader.Allocate("ArchivePanel");

            for (int i = 0; i < TDFishTable.dataList.Count; i++)
            {
                TDFish fish = TDFishTable.dataList[i];
                GameObject go = Instantiate(m_ItemPrefeb, m_ItemRoot, false);
                // Each row is named after its fish id, so a row can be found by that id.
                go.name = fish.id.ToString();
                // Activated explicitly because the template is deactivated after cloning, and
                // clones of an inactive template would start hidden.
                go.SetActive(true);
                go.transform.Find("Icon").GetComponent<Image>().sprite = m_Loader.FindSprite("ArchiveSpritesData", fish.fishIcon);
                go.transform.Find("Name").GetComponent<Text>().text = TDLanguageTable.Get(fish.fishName);
                go.transform.Find("Star").GetComponent<Text>().text = fish.fishStar.ToString();
                m_Items.Add(go);
            }
            // The template is hidden after cloning so it is not shown as an extra row.
            m_ItemPrefeb.SetActive(false);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Read on every open rather than at init, so fish caught while the panel was closed
            // show as caught.
            List<int> caught = DataClassHandler<GameData>.data.fishData.caughtFishIds;
            for (int i = 0; i < m_Items.Count; i++)
            {
                // Contains is a linear search of the saved list, so each open costs rows × caught
                // ids.
                m_Items[i].transform.Find("Caught").GetComponent<Text>().text = caught.Contains(TDFishTable.dataList[i].id) ? "Caught" : "Not caught";
            }
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnClose.onClick.RemoveAllListeners();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Runs only after the hide animation has finished, so the panel stays visible while it
            // animates out.
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelf();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        private void CloseSelf()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }
    }
}
