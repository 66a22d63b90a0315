/*
 * Gem purchase list. OnInit gives each card the purchase table entry keyed p1, p2 and so on by
 * position, along with that position for its title. There is nothing to release on destroy.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class GemsItem : BaseBonusItem
    {
        [SerializeField] private GemsItemPrefeb[] m_Purchases = null;
        public override void OnInit()
        {
            for (int i = 0; i < m_Purchases.Length; i++)
            {
                m_Purchases[i].SetData(Ixberex.TDPurchaseTable.GetData(string.Format("p{0}", i + 1)), i);
            }
        }

        public override void BeforeDestroy()
        {

        }
    }
}
