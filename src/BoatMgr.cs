/*
 * Keeps one boat view under this object, chosen from the Carrier row for the core level. Init
 * subscribes once to the core-level and new-game events, and each of them re-shows row coreLvl +
 * 1. LevelUp shows row coreLvl + 2 ahead of the level change. ShowBoat swaps the view only when
 * the row names a different resource; the new view is then placed from the row's position text.
 */
using System.Globalization;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game.Ext
{
    /// <summary>
    /// Shows the boat of the current core level: the Carrier row coreLvl + 1, its view
    /// Resources/&lt;carrierRes&gt; placed at carrierPos ("x,y[,z]").
    /// </summary>
    public class BoatMgr : TMonoSingleton<BoatMgr>
    {
        private GameObject m_Boat;
        /// <summary>
        /// Guards the event registration so repeated Init calls do not register the handlers twice;
        /// the boat itself is still refreshed on every call.
        /// </summary>
        private bool m_IsInited;

        public void Init()
        {
            if (!m_IsInited)
            {
                m_IsInited = true;
                EventSystem.S.Register(EventID.OnCoreLvlAdd, OnCoreLevelChange);
                EventSystem.S.Register(EventID.NewGame, OnCoreLevelChange);
            }
            ShowBoat(GameData.data.coreData.coreLvl + 1);
        }

        /// <summary>
        /// Shows the next Carrier row's boat; called just before the core level goes up.
        /// </summary>
        public void LevelUp()
        {
            // Example: at coreLvl 3 this shows row 5, the row the OnCoreLvlAdd handler will pick
            // once coreLvl becomes 4.
            ShowBoat(GameData.data.coreData.coreLvl + 2);
        }

        private void OnCoreLevelChange(int key, params object[] param)
        {
            ShowBoat(GameData.data.coreData.coreLvl + 1);
        }

        private void ShowBoat(int carrierId)
        {
            TDCarrier conf = TDCarrierTable.GetData(carrierId);
            // A missing row keeps the current boat. A row with the same resource name as the shown
            // boat reloads nothing, so levels that share a view do not rebuild it.
            if (conf == null || (m_Boat != null && m_Boat.name == conf.carrierRes))
            {
                return;
            }
            GameObject prefab = Resources.Load<GameObject>(conf.carrierRes);
            // The load is checked before the old boat is destroyed, so a missing resource leaves
            // the previous boat in place.
            if (prefab == null)
            {
                Log.e("Boat view not found: " + conf.carrierRes);
                return;
            }
            if (m_Boat != null)
            {
                Destroy(m_Boat);
            }
            m_Boat = Instantiate(prefab, transform);
            // Named after the resource so the next ShowBoat can tell whether the same view is
            // already shown.
            m_Boat.name = conf.carrierRes;
            m_Boat.transform.localPosition = ParsePos(conf.carrierPos);
        }

        private static Vector3 ParsePos(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Vector3.zero;
            }
            float[] xyz = new float[3];
            // Comma, pipe and hash all separate values. For example, "1.5,-2" gives (1.5, -2, 0):
            // a missing z stays 0 and parts past the third are ignored.
            string[] parts = text.Split(',', '|', '#');
            for (int i = 0; i < parts.Length && i < 3; i++)
            {
                xyz[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
    }
}
