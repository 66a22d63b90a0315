using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Moves the player to the next map behind the loading fade.
    /// </summary>
    public class LevelMgr : TSingleton<LevelMgr>
    {
        private const float FADE_TIME = 0.5f;

        /// <summary>
        /// Saves the next map as the current one and sends OnMapLevelUp; once the loading panel
        /// has faded in, the new map's fish and water come, SwitchLevelComplete is sent and the
        /// panel fades out.
        /// </summary>
        public void SwitchLevel()
        {
            GameData.data.nowLevel = GameData.data.nowLevel + 1;
            DataClassHandler<GameData>.Save();
            EventSystem.S.Send(EventID.OnMapLevelUp);
            UIMgr.S.OpenPanel(UIID.LoadingPanel, FADE_TIME);
            Timer.S.Post2Really(OnLoadingShown, FADE_TIME);
        }

        private void OnLoadingShown(int count)
        {
            FishMgr.S.ResetMapFish();
            EffectControl.S.ChangeWaterColor(GameData.data.nowLevel, 0);
            EventSystem.S.Send(EventID.SwitchLevelComplete);
            (UIMgr.S.FindPanel(UIID.LoadingPanel) as LoadingPanel).CloseSelf(FADE_TIME);
        }
    }
}
