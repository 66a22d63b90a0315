/*
 * Base class for the detail groups shown for a box. OnOpen stores the box record and its scene
 * object, binds the claim button, and fills the texts through SetInfo, which subclasses override.
 * OnClaim removes the record from the saved box data and sends OnBoxRemove with the scene object.
 * OnClose unbinds only while the group is active.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game {
    public class MotivationBoxBase : MonoBehaviour {
        public Text txtType;
        public Text txtName;
        public Text txtVal;
        public Button btnClaim;

        protected Text m_TxtBtn;
        protected BoxDataRecorder m_Data;
        protected GameObject m_BoxObj;

        private void Awake() {
            // Caches the claim button's label so subclasses can change its text and alignment.
            m_TxtBtn = btnClaim.GetComponentInChildren<Text>();
        }

        public virtual void OnOpen(BoxDataRecorder data, GameObject obj) {
            m_BoxObj = obj;
            m_Data = data;
            btnClaim.onClick.AddListener(OnClaim);
            btnClaim.interactable = true;
            SetInfo();
        }

        public virtual void OnClose() {
            if (gameObject.activeSelf) {
                m_Data = null;
                m_BoxObj = null;
                btnClaim.onClick.RemoveListener(OnClaim);
            }
        }

        protected virtual void SetInfo() {
        }

        protected virtual void OnClaim() {
            GameData.data.boxData.RemoveBox(m_Data);
            if (m_BoxObj != null) {
                TSingleton<EventSystem>.S.Send<EventID>(EventID.OnBoxRemove, m_BoxObj);
            }
        }
    }
}
