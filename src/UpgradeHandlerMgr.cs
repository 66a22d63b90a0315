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
            if (m_Handlers.Count > 0)
            {
                return;
            }
            foreach (TDUpgradeKey conf in TDUpgradeKeyTable.dataList)
            {
                UpgradeHandler handler = CreateHandler(conf.handlerClass);
                if (handler != null)
                {
                    handler.SetConf(conf);
                    m_Handlers[conf.id] = handler;
                }
            }
        }

        public UpgradeHandler GetUpgradeHandler(int type)
        {
            Init();
            UpgradeHandler handler;
            m_Handlers.TryGetValue(type, out handler);
            return handler;
        }

        /// <summary>
        /// The rows a list of that type shows at the given core level, each served by the type's
        /// handler: for boats one per carrier skill unlocked by the carrier rows up to that level.
        /// </summary>
        public List<UpgradeHandler> GetHandlersFromLimit(int type, int coreLvl)
        {
            UpgradeHandler handler = GetUpgradeHandler(type);
            if (handler == null)
            {
                return null;
            }
            int count;
            switch ((GamingScrollGroup.ScrollType)type)
            {
                case GamingScrollGroup.ScrollType.Boat:
                    count = GetUnlockedCoreSkills(coreLvl).Count;
                    break;
                case GamingScrollGroup.ScrollType.Crew:
                    count = TDCrewTable.count;
                    break;
                default:
                    count = TDEquipmentTable.count;
                    break;
            }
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
                if (carrier.id <= coreLvl + 1 && !string.IsNullOrEmpty(carrier.unlockSkill))
                {
                    skills.AddRange(Helper.String2ListInt(carrier.unlockSkill, "#"));
                }
            }
            return skills;
        }

        private static UpgradeHandler CreateHandler(string className)
        {
            Type type = string.IsNullOrEmpty(className) ? null : Type.GetType(className);
            if (type == null)
            {
                Log.e("Not Find UpgradeHandler Class:" + className);
                return null;
            }
            return Activator.CreateInstance(type, true) as UpgradeHandler;
        }
    }
}
