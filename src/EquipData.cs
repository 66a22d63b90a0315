using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The saved equipment: one EquipInfo per item that has pieces, and the item id in each
    /// equip slot (-1 for an empty slot).
    /// </summary>
    [Serializable]
    public class EquipData
    {
        public List<EquipInfo> equips = new List<EquipInfo>();
        public List<int> equipedIds = new List<int>();

        /// <summary>
        /// null for an item never obtained.
        /// </summary>
        public EquipInfo GetEquipInfo(int id)
        {
            for (int i = 0; i < equips.Count; i++)
            {
                if (equips[i].id == id)
                {
                    return equips[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The item's entry, made at level 0 with no pieces when it has none yet.
        /// </summary>
        public EquipInfo GetOrAddEquip(int id)
        {
            EquipInfo info = GetEquipInfo(id);
            if (info == null)
            {
                info = new EquipInfo();
                info.id = id;
                equips.Add(info);
            }
            return info;
        }

        /// <summary>
        /// Draws the box's boxNum pieces from the equipment table, adds them to the pieces owned,
        /// saves and returns them (empty for an unknown box).
        /// </summary>
        public List<TDEquipment> GenRewardPiece(int boxId)
        {
            List<TDEquipment> pieces = new List<TDEquipment>();
            TDEquipBox box = TDEquipBoxTable.GetData(boxId);
            List<TDEquipment> all = TDEquipmentTable.dataList;
            if (box == null || all.Count == 0)
            {
                return pieces;
            }
            for (int i = 0; i < box.boxNum; i++)
            {
                TDEquipment equip = all[RandomHelper.Range(0, all.Count)];
                GetOrAddEquip(equip.id).ownPiece++;
                pieces.Add(equip);
            }
            GameData.Save();
            return pieces;
        }
    }

    /// <summary>
    /// One item of equipment: its table id, level (0 until first levelled up), the pieces owned
    /// and whether it sits in a slot.
    /// </summary>
    [Serializable]
    public class EquipInfo
    {
        public int id;
        public int level;
        public int ownPiece;
        public bool isEquiped;

        public TDEquipment Data()
        {
            return TDEquipmentTable.GetData(id);
        }

        /// <summary>
        /// The item's value of an effect: base + level × step of that effect in its row, 0 for an
        /// effect it does not have or an item still at level 0.
        /// </summary>
        public int GetSkillValue(int effectId)
        {
            TDEquipment data = Data();
            if (level <= 0 || data == null || data.SkillList == null)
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
