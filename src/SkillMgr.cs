using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Sums skill effects over owned crew, unlocked core skills and equipped items; ends the
    /// lucky wheel's coin bonus when its time is up.
    /// </summary>
    public class SkillMgr : TSingleton<SkillMgr>
    {
        private int m_SpinBonusTimer = -1;

        public BigInteger GetValueById(int id)
        {
            BigInteger value = 0;
            foreach (CrewInfo crew in GameData.data.crewData.Crews())
            {
                value = value + crew.GetSkillValue(id);
            }

            foreach (int skillId in UpgradeHandlerMgr.GetUnlockedCoreSkills(GameData.data.coreData.coreLvl))
            {
                TDCarrierSkill conf = TDCarrierSkillTable.GetData(skillId);
                if (int.Parse(conf.skillId) == id)
                {
                    int level = GameData.data.coreData.GetCoreEffData(conf.id).effLvl;
                    value = value + (int.Parse(conf.skillBaseVal) + level * int.Parse(conf.skillAddVal));
                }
            }

            foreach (int equipId in EquipMgr.S.GetEquipedList())
            {
                EquipInfo info = EquipMgr.S.GetEquipInfoById(equipId);
                if (info != null)
                {
                    value = value + info.GetSkillValue(id);
                }
            }
            return value;
        }

        /// <summary>
        /// Waits out what is left of the saved bonus time, then sets the rate back to 1 and sends
        /// OnWheelBonusOver. A new call replaces the running wait.
        /// </summary>
        public void StartSpinBonusTimer()
        {
            if (m_SpinBonusTimer > 0)
            {
                Timer.S.Cancel(m_SpinBonusTimer);
                m_SpinBonusTimer = -1;
            }
            long leftMillis = long.Parse(GameData.data.spinBonusEndTimeString) - GameExtensions.CurrentTimeMillis();
            if (leftMillis <= 0)
            {
                OnSpinBonusOver(0);
                return;
            }
            m_SpinBonusTimer = Timer.S.Post2Really(OnSpinBonusOver, leftMillis / 1000f);
        }

        private void OnSpinBonusOver(int count)
        {
            m_SpinBonusTimer = -1;
            GameData.data.SetSpinBonusRate(1);
            EventSystem.S.Send(EventID.OnWheelBonusOver);
        }
    }
}
