using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The player's equipment over the save's equipData: the slots (ConstType.MAX_EQUIP_NUM of
    /// them, -1 when empty), equipping and levelling up. Each change is saved and sent as
    /// RefeshEquip.
    /// </summary>
    public class EquipMgr : TSingleton<EquipMgr>
    {
        private const int EMPTY_SLOT = -1;

        private EquipData data
        {
            get { return GameData.data.equipData; }
        }

        public void Init()
        {
            int max = TDConstTable.QueryInt<ConstType>(ConstType.MAX_EQUIP_NUM, 0);
            while (data.equipedIds.Count < max)
            {
                data.equipedIds.Add(EMPTY_SLOT);
            }
        }

        /// <summary>
        /// The item id in each slot, -1 for an empty one.
        /// </summary>
        public List<int> GetEquipedList()
        {
            return new List<int>(data.equipedIds);
        }

        /// <summary>
        /// Every item of the equipment table that is not in a slot, in table order.
        /// </summary>
        public List<EquipInfo> GetUnEquipedList()
        {
            List<EquipInfo> list = new List<EquipInfo>();
            foreach (TDEquipment conf in TDEquipmentTable.dataList)
            {
                EquipInfo info = data.GetOrAddEquip(conf.id);
                if (!info.isEquiped)
                {
                    list.Add(info);
                }
            }
            return list;
        }

        /// <summary>
        /// The item's entry (level 0 with no pieces when not yet obtained); null for an empty slot.
        /// </summary>
        public EquipInfo GetEquipInfoById(int id)
        {
            if (id == EMPTY_SLOT)
            {
                return null;
            }
            return data.GetOrAddEquip(id);
        }

        /// <summary>
        /// Pieces needed to go up from the given level: (level + 1) × 2.
        /// </summary>
        public int GetNeedPieceByLevel(int level)
        {
            return (level + 1) * 2;
        }

        public int GetCurrentEquipNum()
        {
            return GetEquipedList().FindAll(id => id != EMPTY_SLOT).Count;
        }

        /// <summary>
        /// Puts the item in the slot; what was there leaves it, and the item leaves its old slot.
        /// </summary>
        public void Equip(EquipInfo info, int slot)
        {
            RemoveFromSlot(info);
            EquipInfo old = GetEquipInfoById(data.equipedIds[slot]);
            if (old != null)
            {
                old.isEquiped = false;
            }
            data.equipedIds[slot] = info.id;
            info.isEquiped = true;
            SaveAndSend();
        }

        /// <summary>
        /// Takes an equipped item off, or puts an unequipped one in the first empty slot.
        /// </summary>
        public void SwitchEquip(EquipInfo info)
        {
            if (info.isEquiped)
            {
                RemoveFromSlot(info);
                info.isEquiped = false;
            }
            else
            {
                data.equipedIds[data.equipedIds.IndexOf(EMPTY_SLOT)] = info.id;
                info.isEquiped = true;
            }
            SaveAndSend();
        }

        /// <summary>
        /// Spends the pieces the current level needs and raises the level; nothing when short.
        /// </summary>
        public void EquipLevelUp(EquipInfo info)
        {
            int need = GetNeedPieceByLevel(info.level);
            if (info.ownPiece < need)
            {
                return;
            }
            info.ownPiece -= need;
            info.level++;
            SaveAndSend();
        }

        private void RemoveFromSlot(EquipInfo info)
        {
            int slot = data.equipedIds.IndexOf(info.id);
            if (slot >= 0)
            {
                data.equipedIds[slot] = EMPTY_SLOT;
            }
        }

        private void SaveAndSend()
        {
            GameData.Save();
            EventSystem.S.Send(EventID.RefeshEquip);
        }
    }
}
