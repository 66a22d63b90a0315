using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The saved crew: one CrewInfo per hired member, in the order they were hired.
    /// </summary>
    [Serializable]
    public class CrewData
    {
        public List<CrewInfo> crews = new List<CrewInfo>();

        [NonSerialized]
        private Dictionary<int, CrewInfo> m_CrewMap;

        public List<CrewInfo> Crews()
        {
            return crews;
        }

        /// <summary>
        /// Crew by id, rebuilt from the saved list whenever its size changed.
        /// </summary>
        public Dictionary<int, CrewInfo> CrewMap()
        {
            if (m_CrewMap == null || m_CrewMap.Count != crews.Count)
            {
                m_CrewMap = new Dictionary<int, CrewInfo>();
                for (int i = 0; i < crews.Count; i++)
                {
                    m_CrewMap[crews[i].id] = crews[i];
                }
            }
            return m_CrewMap;
        }

        /// <summary>
        /// Hires the crew member at level 1 (an owned one is returned as it is), saves and sends
        /// OnGetCrew with it.
        /// </summary>
        public CrewInfo AddCrewById(int id)
        {
            CrewInfo info;
            if (CrewMap().TryGetValue(id, out info))
            {
                return info;
            }
            info = new CrewInfo();
            info.id = id;
            info.level = 1;
            info.BindData(TDCrewTable.GetData(id));
            crews.Add(info);
            m_CrewMap = null;
            GameData.Save();
            EventSystem.S.Send(EventID.OnGetCrew, info);
            return info;
        }
    }

    /// <summary>
    /// One hired crew member: its table id and level.
    /// </summary>
    [Serializable]
    public class CrewInfo
    {
        public int id;
        public int level;

        [NonSerialized]
        private TDCrew m_Data;

        public void BindData(TDCrew data)
        {
            m_Data = data;
        }

        public TDCrew GetData()
        {
            if (m_Data == null)
            {
                m_Data = TDCrewTable.GetData(id);
            }
            return m_Data;
        }

        /// <summary>
        /// The member's value of an effect: base + level × step of that effect in its row, 0 for
        /// an effect it does not have.
        /// </summary>
        public int GetSkillValue(int effectId)
        {
            TDCrew data = GetData();
            if (data == null || data.SkillList == null)
            {
                return 0;
            }
            int index = data.SkillList.IndexOf(effectId);
            if (index < 0)
            {
                return 0;
            }
            return ParseInt(data.SkillBaseList, index) + level * ParseInt(data.SkillAddList, index);
        }

        public void Upgrade(int levels)
        {
            level += levels;
            GameData.Save();
        }

        private static int ParseInt(List<string> values, int index)
        {
            if (values == null || index >= values.Count)
            {
                return 0;
            }
            return int.Parse(values[index]);
        }
    }
}
