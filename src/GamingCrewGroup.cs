/*
 * Shows a row of crew icons under a root transform, one prefab instance per owned crew, plus a
 * button that opens the upgrade panel on its crew state. Init must run before anything else: it
 * stores the parent panel used to look up icon sprites, creates the item list, builds items for
 * crews already owned and then subscribes to the crew-gained event. Each crew gained later appends
 * one more item through the same path. BeforeDestroy removes the event subscription.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamingCrewGroup : MonoBehaviour
    {
        [SerializeField]private Transform m_Root;
        [SerializeField] private Button m_CrewBtn;
        /// <summary>
        /// Created in Init; holds one item per crew shown, in the order they were added.
        /// </summary>
        private List<GamingCrewItemBase> m_CrewItems;

        [SerializeField]
        private GameObject CrewPrefeb;
        private AbstractPanel m_ParentPanel;
        public void Init(AbstractPanel panel)
        {
            m_ParentPanel = panel;
            m_CrewBtn.onClick.AddListener(OnClickCrew);
            m_CrewItems = new List<GamingCrewItemBase>();
            LoadCrews();
            EventSystem.S.Register(EventID.OnGetCrew, OnGetCrew);
        }
        /// <summary>
        /// Call before destroying, or the event system keeps calling OnGetCrew on this object.
        /// </summary>
        public void BeforeDestroy()
        {
            EventSystem.S.UnRegister(EventID.OnGetCrew, OnGetCrew);
        }
        void OnClickCrew()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            UIMgr.S.OpenPanel(UIID.UpgradePanel, UpgradePanel.UpgradeState.Crew);
        }
        /// <summary>
        /// The event is expected to carry the new crew as its first parameter, cast directly to
        /// CrewInfo.
        /// </summary>
        void OnGetCrew(int key,params object[] param)
        {
            AddCrewGo((CrewInfo)param[0]);
        }
        void LoadCrews()
        {
            List<CrewInfo> crews=CrewMgr.S.GetOwnCrews();
            for (int i = 0; i < crews.Count; i++)
            {
                AddCrewGo(crews[i]);
            }
        }
        void AddCrewGo(CrewInfo info)
        {
            // Passing false keeps the prefab's local layout under m_Root instead of preserving its
            // world position.
            GameObject go = Instantiate(CrewPrefeb, m_Root,false);
            GamingCrewItemBase item = go.GetComponent<GamingCrewItemBase>();
            item.SetData(info,m_ParentPanel.FindSprite(info.GetData().crewIcon));
            m_CrewItems.Add(item);
            // When the tenth item is added, the whole row shrinks to 0.78 of its size; nothing
            // here scales it back.
            if (m_CrewItems.Count > 9)
            {
                m_Root.localScale = Vector3.one*0.78f;
            }
        }
    }
}
