/*
 * Bonus panel entry for equipment boxes. In OnInit each serialized box card gets its click handler
 * and the equip box table row at its position plus 2, so card 0 shows row 2. BeforeDestroy removes
 * the handlers.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class BoxItem : BaseBonusItem
    {
        [SerializeField] private BoxItemPrefeb[] m_Boxes = null;
        public override void OnInit()
        {

            for (int i = 0; i < m_Boxes.Length; i++)
            {
                m_Boxes[i].Init();
                m_Boxes[i].SetData(TDEquipBoxTable.GetData(i + 2));
            }
        }

        public override void BeforeDestroy()
        {
            for (int i = 0; i < m_Boxes.Length; i++)
            {
                m_Boxes[i].Destroy();
            }
        }
    }
}
