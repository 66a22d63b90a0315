/*
 * Popup that explains one item on the game screen and lets the player collect it. The first
 * argument picks one of five kinds, and SetGroupType shows only the group for that kind. The title
 * tile copies the tapped object's tile, or for tasks is built from a loader and sprite names. The
 * matching group's OnOpen receives the remaining arguments. Any of the three buttons hides the
 * panel with its animation, after which the panel closes itself. OnClose calls every group's
 * OnClose.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game {
    public class MotivationPanel : AbstractAnimPanel {
        /// <summary>
        /// The names must match the first open argument, which is converted through GetStringEnum.
        /// </summary>
        public enum MotivationTypeEnum {
            Task,
            Money,
            Item,
            FishingStar,
            SpinBonus
        }
        [SerializeField]
        private Image[] m_ColorBg;
        [SerializeField]
        private Button m_BtnCloseMask;
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnClaim;
        [SerializeField]
        private GamingInfoItemBase m_TitleItem;
        [SerializeField]
        private Text m_TxtType;
        [SerializeField]
        private MotivationTaskGroup m_GroupSlider;
        [SerializeField]
        private MotivationBoxGroup m_GroupMoney;
        [SerializeField]
        private MotivationSpinGroup m_GroupSpin;
        [SerializeField]
        private MotivationEquipGroup m_GroupItem;
        [SerializeField]
        private MotivationFishGroup m_GroupFish;


        protected override void OnUIInit() {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(CloseSelf);
            m_BtnCloseMask.onClick.AddListener(CloseSelf);
            // The claim button only closes the panel. Claims happen through the groups' own
            // buttons, or when the coin and fish groups close.
            m_BtnClaim.onClick.AddListener(CloseSelf);
        }

        protected override void OnPanelOpen(params object[] args) {
            base.OnPanelOpen(args);
            if (args != null && args.Length > 0) {
                MotivationTypeEnum type = args[0].ToString().GetStringEnum<MotivationTypeEnum>();
                if (type == MotivationTypeEnum.Task) {
                    SetColor(new Color(0.537f, 0.176f, 0.913f));
                    SetGroupType(MotivationTypeEnum.Task);
                    // Task layout: args[1] is a TaskRecorder, args[2] a ResLoader, and args[3] to
                    // args[5] are the background, icon and title for the title tile.
                    TaskRecorder record = args[1] as TaskRecorder;
                    if (record != null) {
                        m_TitleItem.ItemClone(args[2] as ResLoader, (string)args[3], (string)args[4], (string)args[5]);
                        m_GroupSlider.OnOpen(record);
                    }
                } else if (type == MotivationTypeEnum.Money) {
                    SetGroupType(MotivationTypeEnum.Money);
                    // Money and Item layout: args[1] is a BoxDataRecorder and args[2] is the box's
                    // scene object, which must carry a GamingInfoItemBase to copy into the title
                    // tile.
                    BoxDataRecorder record = args[1] as BoxDataRecorder;
                    if (record != null && record.type == (int)BoxTypeEnum.Coin) {
                        SetColor(new Color(0.537f, 0.176f, 0.913f));
                    } else {
                        SetColor(new Color(0.537f, 0.176f, 0.913f));
                    }
                    if (record != null) {
                        GameObject boxObj = args[2] as GameObject;
                        m_TitleItem.ItemClone(boxObj.GetComponent<GamingInfoItemBase>());
                        m_GroupMoney.OnOpen(record, boxObj);
                    }
                }
                else if(type == MotivationTypeEnum.Item)
                {
                    SetColor(new Color(0.537f, 0.176f, 0.913f));
                    SetGroupType(MotivationTypeEnum.Item);
                    BoxDataRecorder record = args[1] as BoxDataRecorder;
                    if (record != null)
                    {
                        GameObject boxObj = args[2] as GameObject;
                        m_TitleItem.ItemClone(boxObj.GetComponent<GamingInfoItemBase>());
                        m_GroupItem.OnOpen(record, boxObj);
                    }
                }
                else if(type == MotivationTypeEnum.FishingStar)
                {
                    SetColor(new Color(0.9137255f, 0.1764706f, 0.73333335f));
                    SetGroupType(MotivationTypeEnum.FishingStar);
                    // args[1] is a fish ID whose string form parses as an int; args[2] is the star
                    // object.
                    int fishId = int.Parse(args[1].ToString());
                    GameObject starObj = args[2] as GameObject;
                    m_TitleItem.ItemClone(starObj.GetComponent<GamingInfoItemBase>());
                    m_GroupFish.OnOpen(fishId, starObj);
                }
                else if (type == MotivationTypeEnum.SpinBonus)
                {
                    SetColor(new Color(0.537f, 0.176f, 0.913f));
                    SetGroupType(MotivationTypeEnum.SpinBonus);
                    // args[1] is a rate parsed as an int and passed to the spin group; args[2]
                    // only supplies the title tile.
                    int rate = int.Parse(args[1].ToString());
                    GameObject bonusObj = args[2] as GameObject;
                    m_TitleItem.ItemClone(bonusObj.GetComponent<GamingInfoItemBase>());
                    m_GroupSpin.OnOpen(rate);
                }
            }
        }

        protected override void OnClose() {
            base.OnClose();
            // All five groups are told to close, not just the visible one.
            m_GroupSlider.OnClose();
            m_GroupMoney.OnClose();
            m_GroupFish.OnClose();
            m_GroupItem.OnClose();
            m_GroupSpin.OnClose();
        }

        protected override void BeforDestroy() {
            base.BeforDestroy();
            m_BtnClose.onClick.RemoveAllListeners();
            m_BtnCloseMask.onClick.RemoveAllListeners();
            m_BtnClaim.onClick.RemoveAllListeners();
        }

        private void CloseSelf() {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
        }

        private void SetGroupType(MotivationTypeEnum type) {
            // The tag shows the enum name itself, such as "FishingStar".
            m_TxtType.text = type.ToString();
            m_GroupSlider.gameObject.SetActive(type == MotivationTypeEnum.Task);
            m_GroupMoney.gameObject.SetActive(type == MotivationTypeEnum.Money);
            m_GroupItem.gameObject.SetActive(type == MotivationTypeEnum.Item);
            m_GroupFish.gameObject.SetActive(type == MotivationTypeEnum.FishingStar);
            m_GroupSpin.gameObject.SetActive(type == MotivationTypeEnum.SpinBonus);
        }


        protected override void OnPanelHideComplete() {
            base.OnPanelHideComplete();
            CloseSelfPanel();

        }

        private void SetColor(Color color) {
            for (int i = 0; i < m_ColorBg.Length; i++) {
                m_ColorBg[i].color = color;
            }
        }
    }
}
