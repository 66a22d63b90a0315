/*
 * Shows the map-level chart. One node per map row is laid along a set path, the unlock page is
 * placed beside the current level, and decorative waves and clouds are animated. Level nodes are
 * built once in OnUIInit and refreshed whenever the map level rises. A new game or the back
 * buttons hide the panel with its animation, and the panel closes itself only after that hide
 * animation completes. Closing also shows the gaming panel again if it is found.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using System.Collections.Generic;
using DG.Tweening;
using System;


namespace SydaTia.Game
{
    public class CompassPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnMaskClose;
        [SerializeField]
        private Button m_BtnBack;
        [SerializeField]
        private GameObject m_LevelPrefeb;
        [SerializeField]
        private Transform m_LevelRoot;
        [SerializeField]
        private CompassUnlockPage m_UnlockPage;
        /// <summary>
        /// Filled by InitLevel in map-table order, so index i holds the node for map data id i + 1.
        /// </summary>
        private List<CompassLevelPrefeb> m_Levels;
        [SerializeField]
        private ScrollRect m_Scroll;
        [SerializeField]
        private NewGameItem m_ItemNewGame;
        [SerializeField]
        private Button m_ArchiveButton;
        [SerializeField]
        private GameObject[] m_BigWaves;
        [SerializeField]
        private GameObject[] m_SmallWaves;
        [SerializeField]
        private GameObject[] m_Clouds;
        [SerializeField]
        private GameObject[] m_PointGos;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnMaskClose.onClick.AddListener(CloseSelf);
            m_BtnBack.onClick.AddListener(CloseSelf);
            m_ArchiveButton.onClick.AddListener(OnClickArchive);
            Anim.PlayBreathEffect(m_ArchiveButton.transform, 0.6f, 2f);
            TSingleton<EventSystem>.S.Register(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.Register(EventID.NewGame, NewGame);

            InitLevel();
            DOTween.To(() => m_Scroll.verticalScrollbar.value = 0f, v => m_Scroll.verticalScrollbar.value = v, 0, 0.1f).SetEase(Ease.InElastic);
            // Even-indexed big waves get -600 and odd ones 600, and small waves likewise alternate
            // 3.2 and -3.2, so neighbouring layers get opposite signs.
            for (var t = 0; t < m_BigWaves.Length; t++)
            {
                Anim.PlayMoveX(m_BigWaves[t].transform, t % 2 == 0 ? -600 : 600, 4.2f);
            }
            for (var t = 0; t < m_SmallWaves.Length; t++)
            {
                Anim.PlayMoveUpDown(m_SmallWaves[t].transform, t % 2 == 0 ? 3.2f : -3.2f, 1.4f);
            }
            foreach (var item in m_Clouds)
            {
                var side = RandomHelper.Range(0, 2);
                // A side of 0 sends the cloud to -26 and any other side sends it to +26.
                Anim.PlayPingPongMoveX(item.transform, side == 0 ? -26 : 26, 1.4f);
            }
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnMaskClose.onClick.RemoveAllListeners();
            m_BtnBack.onClick.RemoveAllListeners();
            // These mirror the two Register calls in OnUIInit, so the event system keeps no
            // handler of this panel after it is destroyed.
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.UnRegister(EventID.NewGame, NewGame);
        }

        void CloseSelf()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound("Effect_Side");

            HideSelfWithAnim();
            // Hiding is animated, so the gaming panel is shown at once rather than after the
            // compass finishes closing.
            var panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.GamingPanel) as GamingPanel;
            if (panel != null)
            {
                panel.Show(true);
            }
        }

        protected override void OnPanelShowBegin()
        {
            base.OnPanelShowBegin();
            m_ItemNewGame.OnOpen();
            // Scrolls in proportion to progress: nowLevel / count, with 1f forcing float division.
            // For example, level 3 of 12 maps gives 0.25, where integer division would give 0.
            m_Scroll.verticalNormalizedPosition = DataClassHandler<GameData>.data.nowLevel * 1f / TDMapTable.count;
        }

        protected override void OnPanelHideBegin()
        {
            base.OnPanelHideBegin();
            m_ItemNewGame.OnClose();
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // CloseSelfPanel runs only here, after the hide animation, so every hide path
            // (buttons, unlock, new game) ends by closing the panel.
            CloseSelfPanel();
        }

        void InitLevel()
        {
            List<Vector3> poss = new List<Vector3>();
            // Set local positions for the first ten nodes, running from the bottom (-2373) to the
            // top (1612) of the scrolling map.
            poss.Add(new Vector3(159f, -2373f, 0f));
            poss.Add(new Vector3(165f, -1972f, 0f));
            poss.Add(new Vector3(185f, -1470f, 0f));
            poss.Add(new Vector3(40f, -1098f, 0f));
            poss.Add(new Vector3(-36f, -757f, 0f));
            poss.Add(new Vector3(89f, -273f, 0f));
            poss.Add(new Vector3(13f, 212f, 0f));
            poss.Add(new Vector3(109f, 693f, 0f));
            poss.Add(new Vector3(113f, 1220f, 0f));
            poss.Add(new Vector3(38f, 1612f, 0f));
            m_Levels = new List<CompassLevelPrefeb>();
            for (int i = 0; i < TDMapTable.count; i++)
            {
                GameObject levelGo = GameObject.Instantiate(m_LevelPrefeb, m_LevelRoot, false);
                if (i < 10)
                {
                    levelGo.transform.localPosition = poss[i];
                }
                else
                {
                    // Nodes past the tenth follow a line: i = 10 gives (100, 400) and i = 11 gives
                    // (70, 550), so each step moves 30 left and 150 up.
                    levelGo.transform.localPosition = new Vector3(400 - i * 30, -1100 + i * 150, 0);
                }
                levelGo.transform.localScale = Vector3.one;
                CompassLevelPrefeb prefeb = levelGo.GetComponent<CompassLevelPrefeb>();
                // Map table ids are 1-based while the loop index is 0-based, hence i + 1.
                TDMap data = TDMapTable.GetData(i + 1);
                prefeb.SetData(this, data);
                m_Levels.Add(prefeb);
            }
            // Runs the level-up handler once so the unlock page and node highlight match the saved
            // level right after building.
            OnLevelUp(0);
        }
        /// <summary>
        /// Takes a 0-based index into the nodes. Callers pass nowLevel, which must be below the map
        /// count.
        /// </summary>
        public CompassLevelPrefeb GetLevel(int level)
        {
            return m_Levels[level];
        }

        private void OnLevelUp(int key, params object[] param)
        {
            // The unlock page is given the next map's id and hides itself when that id exceeds the
            // map count.
            m_UnlockPage.SetLevel(this, DataClassHandler<GameData>.data.nowLevel + 1);

            // Once every map is unlocked, nowLevel equals count and no node breathes, which keeps
            // the index inside the list.
            if (DataClassHandler<GameData>.data.nowLevel < TDMapTable.count)
            {
                Anim.PlayBreathEffect(m_Levels[DataClassHandler<GameData>.data.nowLevel].transform, 1.2f, 0.3f);
            }
            m_Levels.ForEach(x=>x.UpdateUI());
        }

        private void NewGame(int key, params object[] param)
        {
            HideSelfWithAnim();
        }
        private void OnClickArchive()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ArchivePanel);
        }
    }
}
