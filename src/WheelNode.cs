/*
 * One wheel segment. SetReward loads a spin table row by 1-based id and shows the row's hex colour
 * as the background, its name and its award. The diamond marker is visible only for non-zero
 * awards. GetData returns the loaded row.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class WheelNode : MonoBehaviour
    {
        [SerializeField] private Text m_Text = null;
        [SerializeField] private Text m_DiamondText = null;
        [SerializeField] private GameObject m_DiamondGo = null;
        [SerializeField] private Image m_BgImage = null;

        private TDSpin m_Data;

        public TDSpin GetData()
        {
            return m_Data;
        }

        public void SetReward(int index)
        {
            m_Data = TDSpinTable.GetData(index);
            m_BgImage.color = GameExtensions.HexToColor(m_Data.color); 
            m_Text.text = m_Data.name;
            m_DiamondGo.gameObject.SetActive(m_Data.award!=0);
            m_DiamondText.text = m_Data.award.ToString();
        }
    }
}
