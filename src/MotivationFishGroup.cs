/*
 * Detail group for a caught fish. OnOpen shows the fish's localized name, description and icon
 * from its table entry, and binds the OK button to claim. Claiming marks the fish ID as claimed in
 * the saved fish data and sends OnStarClaim with the star object passed to OnOpen.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;


namespace SydaTia.Game {
    public class MotivationFishGroup : MonoBehaviour {
        public Text txtName;
        public Text txtVal;
        public Image m_Icon;
        public Button btnClaim;

        protected Text m_TxtBtn;
        protected BoxDataRecorder m_Data;
        protected GameObject m_StarObj;
        private int m_FishID ;

        private void Awake() {
            m_TxtBtn = btnClaim.GetComponentInChildren<Text>();
           
        }


        public void OnOpen(int id, GameObject obj) {
            m_StarObj = obj;
            m_FishID = id;
            btnClaim.onClick.AddListener(OnClaim);
            btnClaim.interactable = true;

            // fishData is used with no null check, so the ID must exist in the fish table.
            TDFish fishData = TDFishTable.GetData(m_FishID);
            txtName.text= TDLanguageTable.Get(fishData.fishName);
            txtVal.text= TDLanguageTable.Get(fishData.fishDes);
            // The icon comes from the "ArchiveSpritesData" atlas, through a loader allocated under
            // "FishGroup".
            m_Icon.sprite = ResLoader.Allocate("FishGroup").FindSprite("ArchiveSpritesData", fishData.fishIcon);

            // The button label is the fixed text "OK", not a language key.
            m_TxtBtn.text = "OK";
        }

        public void OnClose()
        {
            // Closing while active claims the fish, so it is claimed whether or not OK was
            // pressed; a fish that OK has claimed already is not claimed again.
            if (gameObject.activeSelf) {
                if (GameData.data.fishData.GetUnClaimFishIds().Contains(m_FishID)) {
                    OnClaim();
                }
                btnClaim.onClick.RemoveListener(OnClaim);
                m_Data = null;
                m_StarObj = null;
            }
        }
        private void OnClaim() {
            
            GameData.data.fishData.ClaimFishId(m_FishID);
            if (m_StarObj != null) {
                TSingleton<EventSystem>.S.Send<EventID>(EventID.OnStarClaim,m_StarObj);
            }
          

        }


    }
}
