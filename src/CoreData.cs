using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The saved boat: its level (coreLvl 0 is the first TDCarrier row) and the level of each
    /// core (carrier) skill.
    /// </summary>
    [Serializable]
    public class CoreData
    {
        public int coreLvl;
        public List<CoreEffectData> effDatas = new List<CoreEffectData>();

        public void AddCoreLvl()
        {
            coreLvl++;
            GameData.Save();
            EventSystem.S.Send(EventID.OnCoreLvlAdd, coreLvl);
        }

        /// <summary>
        /// The entry for that carrier skill; one at level 0 is made when it has none yet.
        /// </summary>
        public CoreEffectData GetCoreEffData(int id)
        {
            for (int i = 0; i < effDatas.Count; i++)
            {
                if (effDatas[i].id == id)
                {
                    return effDatas[i];
                }
            }
            CoreEffectData data = new CoreEffectData();
            data.id = id;
            effDatas.Add(data);
            return data;
        }

        public void AddCoreEffLvl(int id)
        {
            GetCoreEffData(id).effLvl++;
            GameData.Save();
        }

        /// <summary>
        /// Back to the first boat with every core skill at level 0 (a new game).
        /// </summary>
        public void Reset()
        {
            coreLvl = 0;
            effDatas.Clear();
        }
    }

    /// <summary>
    /// One core skill's level.
    /// </summary>
    [Serializable]
    public class CoreEffectData
    {
        public int id;
        public int effLvl;
    }
}
