/*
 * Shows the star count, per-star exp and total exp next to a new-game button. The display redraws
 * on every OnGainExp event between OnOpen and OnClose, and the button opens NewGamePanel.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class NewGameItem : MonoBehaviour
    {
        public Button btnNewGame;
        public Text txtStars;
        public Text txtNowExp;
        public Text txtBonus;
        public Text txtTotalAdding;

        public void OnOpen()
        {
            btnNewGame.onClick.AddListener(OnClickNewGame);
            TSingleton<EventSystem>.S.Register(EventID.OnGainExp, CalcExp);
            // Draws once now, because the display otherwise waits for the next gain event.
            CalcExp(0);
        }

        public void OnClose()
        {
            // Removes every runtime listener on the button, not just OnClickNewGame.
            btnNewGame.onClick.RemoveAllListeners();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGainExp, CalcExp);
        }

        /// <summary>
        /// The bonus shown is total stars times enableFishExp, e.g. 12 stars × 5 gives "60%".
        /// </summary>
        private void CalcExp(int key, params object[] param)
        {
            txtStars.text = DataClassHandler<GameData>.data.fishData.CalcTotalStar().ToString();
            txtNowExp.text = DataClassHandler<GameData>.data.fishData.enableFishExp.ToString();
            txtTotalAdding.text = DataClassHandler<GameData>.data.fishData.totalFishExp.ToString();
            txtBonus.text = string.Format("{0}%", DataClassHandler<GameData>.data.fishData.CalcTotalStar() * DataClassHandler<GameData>.data.fishData.enableFishExp);
        }

        private void OnClickNewGame()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.NewGamePanel);
        }
    }
}
