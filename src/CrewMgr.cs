/*
 * Manages hired crew members over the saved CrewData: Init binds each owned crew to its table row,
 * lookups go through the crew map, and hiring picks an unowned id, adds it and opens the crew
 * panel.
 */
using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class CrewMgr : TSingleton<CrewMgr>
    {
        private CrewData m_Data;

        public CrewMgr()
        {

        }

        public void Init()
        {
            m_Data = DataClassHandler<GameData>.data.crewData;
            m_Data.Crews().ForEach(p => p.BindData(TDCrewTable.GetData(p.id)));
        }

        public CrewInfo GetCrewInfoById(int id)
        {
            CrewInfo info;
            m_Data.CrewMap().TryGetValue(id, out info);
            return info;
        }

        public List<CrewInfo> GetOwnCrews()
        {
            return m_Data.Crews();
        }

        private static Action<CrewInfo> nm;
        public void GetRandomCrew()
        {
            // Stops once the map holds as many crews as the table has rows; the search loop below
            // depends on a free id existing.
            if(m_Data.CrewMap().Count >= TDCrewTable.count)
            {
                Log.w("Crew Max");
                return;
            }
            // Tries the next sequential id first, then falls back to ids drawn with Range(1,
            // TDCrewTable.count + 1) until one is not in the map.
            int id = m_Data.CrewMap().Count + 1;
            while (IsCrewExist(id))
            {
                id = RandomHelper.Range(1, TDCrewTable.count + 1);
            }
            GetCrewById(id);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("GetNewCrew", DataClassHandler<GameData>.data.crewData.CrewMap().Count.ToString());
        }

        public CrewInfo GetCrewById(int id)
        {
            CrewInfo info = m_Data.AddCrewById(id);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.CrewPanel, (int)CrewUnlockType.EQUIP, info);
            return info;
        }

        public bool IsCrewExist(int id)
        {
            CrewInfo info = new CrewInfo();
            m_Data.CrewMap().TryGetValue(id, out info);
            if (info != null)
                return true;
            return false;
        }

        public int GetCrewHireCost()
        {
            int count = TSingleton<CrewMgr>.S.GetOwnCrews().Count;
            int baseCost = TDConstTable.QueryInt<ConstType>(ConstType.CREW_UNLOCK_BASE, 0);
            string add = TDConstTable.QueryString<ConstType>(ConstType.CREW_UNLOCK_ADD, string.Empty);
            List<int> lAdd = Helper.String2ListInt(add, "|");
            // CREW_UNLOCK_ADD must hold at least three '|'-separated integers a|b|c, giving a *
            // count^b + c * count + base: with '10|2|5', three crews and base 100, that is 90 + 15
            // + 100 = 205, truncated to int.
            return (int)(lAdd[0] * Mathf.Pow(count, lAdd[1]) + lAdd[2] * count + baseCost);
        }
    }
}
