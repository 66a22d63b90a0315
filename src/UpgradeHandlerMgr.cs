using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// One upgrade handler per TDUpgradeKey row, keyed by the row id (GamingScrollGroup.ScrollType's
    /// number) and made from the row's handler class name.
    /// </summary>
    public class UpgradeHandlerMgr : TSingleton<UpgradeHandlerMgr>
    {
        private Dictionary<int, UpgradeHandler> m_Handlers = new Dictionary<int, UpgradeHandler>();

        public void Init()
        {
            foreach (TDUpgradeKey conf in TDUpgradeKeyTable.dataList)
            {
                UpgradeHandler handler = Activator.CreateInstance(Type.GetType(conf.handlerClass), true) as UpgradeHandler;
                handler.SetConf(conf);
                m_Handlers[conf.id] = handler;
            }
        }

        public UpgradeHandler GetUpgradeHandler(int type)
        {
            return m_Handlers[type];
        }

        /// <summary>
        /// The rows the boat list (type 1) shows at the given core level, each served by the type's
        /// handler: one per carrier skill unlocked by the carrier rows up to that level.
        /// </summary>
        public List<UpgradeHandler> GetHandlersFromLimit(int type, int coreLvl)
        {
            UpgradeHandler handler = GetUpgradeHandler(type);
            int count = GetUnlockedCoreSkills(coreLvl).Count;
            List<UpgradeHandler> handlers = new List<UpgradeHandler>(count);
            for (int i = 0; i < count; i++)
            {
                handlers.Add(handler);
            }
            return handlers;
        }

        /// <summary>
        /// The carrier skill ids that the carrier rows 1 .. coreLvl + 1 unlock ("#"-separated).
        /// </summary>
        public static List<int> GetUnlockedCoreSkills(int coreLvl)
        {
            List<int> skills = new List<int>();
            foreach (TDCarrier carrier in TDCarrierTable.dataList)
            {
                if (carrier.id <= coreLvl + 1)
                {
                    skills.AddRange(Helper.String2ListInt(carrier.unlockSkill, "#"));
                }
            }
            return skills;
        }
    }
}
