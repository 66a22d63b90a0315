/*
 * Bonus panel entry that wires up the boost cards it holds. OnInit registers each card's click
 * handler and passes the card its array position, which the card turns into a 1-based slot.
 * BeforeDestroy removes the handlers.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class BoostsItem : BaseBonusItem
    {
        [SerializeField] private BoostItemPrefeb[] m_Items = null;
        public override void OnInit()
        {

            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].Init();
                m_Items[i].SetData(i);
            }
        }

        public override void BeforeDestroy()
        {
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].Destroy();
            }
        }
    }
}
