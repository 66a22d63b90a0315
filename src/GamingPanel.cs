/*
 * Drives the main in-game panel. OnUIInit wires the map, shop and task buttons, subscribes to
 * level, gold-time and task events, and initialises the info, crew and scroll groups. It binds
 * each bottom button, by its GameObject name, to a public OnClick{name} method and, for its
 * through button, to an OnClickThrough{name} method, both found by reflection. The first two
 * bottom buttons also get availability and price checks: hiring crew with gems and buying the next
 * boat with coins. OnOpen re-shows the bottom bar and may open the top info, sign and offline
 * panels. BeforDestroy unregisters the events subscribed in OnUIInit and clears the main and
 * bottom button listeners.
 */
using SydaTia.Game.Ext;
using Ixberex;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.Events;

namespace SydaTia.Game
{
    /// <summary>
    /// Gaming界面背景层面板，UIType可设置为Cache
    /// </summary>
    public class GamingPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnMap;

        [SerializeField]
        private Button m_BtnShop;

        [SerializeField]
        private Button m_BtnTask;

        [SerializeField]
        private Text m_TxtTaskProgess;

        [SerializeField]
        private GamingInfoGroup m_InfoGroup;

        [SerializeField]
        private GamingScrollGroup m_ScrollGroup;

        /// <summary>
        /// Order and GameObject names both matter here: index 0 gets the crew/gem checks and index
        /// 1 the boat/coin checks, and each name selects the button sprite and the click methods
        /// found by reflection.
        /// </summary>
        [SerializeField]
        private GamingBottomBtn[] m_bottomBtns;

        [SerializeField]
        private GamingCrewGroup m_CrewGroup;

        private Vector3 m_InfoPos;

        private ResLoader m_Loader;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_BtnMap.onClick.AddListener(OnClickMap);
            m_BtnShop.onClick.AddListener(OnClickShop);
            m_BtnTask.onClick.AddListener(OnClickTask);

            EventSystem.S.Register(EventID.OnMapLevelUp, OnLevelUp);
            EventSystem.S.Register(EventID.SwitchLevelComplete, SwitchLevelComplete);
            EventSystem.S.Register(EventID.NewGame, SwitchLevelComplete);
            EventSystem.S.Register(EventID.OnGoldTimeStart, OnGoldTimeStart);
            EventSystem.S.Register(EventID.OnGoldTimeOver, OnGoldTimeOver);
            EventSystem.S.Register(EventID.OnTaskAdd, OnTaskEventTrigger);
            EventSystem.S.Register(EventID.OnTaskEventTrigger, OnTaskEventTrigger);

            m_InfoPos = m_InfoGroup.transform.localPosition;
            m_InfoGroup.Init(this, m_InfoGroup.transform);
            m_CrewGroup.Init(this);

            // The scroll group must be initialised before ShowScroll, and it starts hidden; its
            // active state is what CheckCrewBtn and CheckBoatBtn read to hide the through buttons
            // while a list is open.
            m_ScrollGroup.Init();
            ShowScroll(false, GamingScrollGroup.ScrollType.Crew);
            m_Loader = ResLoader.Allocate("GamingPanel");
            for (int i = 0; i < m_bottomBtns.Length; i++)
            {
                int index = i;
                // These are the defaults for any bottom button past index 1: a NULL through type
                // with no checkers, so only indices 0 and 1 get purchase checks.
                EventID eid = EventID.MoneyNotEnough;
                GamingThroughBtn.ThroughChecker checker = null;
                GamingThroughBtn.PriceChecker pcheck = null;
                GamingThroughBtn.ThroughType eType = GamingThroughBtn.ThroughType.NULL;
                // Index 0 is crew hiring, rechecked whenever gems change and priced in diamonds;
                // index 1 below is the boat upgrade, rechecked on coin changes.
                if (index == 0) 
                {
                    eid = EventID.OnGemAdd;
                    checker = CheckCrewBtn;
                    pcheck = CheckCrewPrice;
                    eType = GamingThroughBtn.ThroughType.Diamond;
                }
                else if (index == 1)
                {
                    eid = EventID.OnCoinsAdd;
                    checker = CheckBoatBtn;
                    pcheck = CheckBoatPrice;
                    eType = GamingThroughBtn.ThroughType.Coin;
                }
                // The sprite name comes from the lower-cased button name; a button named Crew
                // loads ui-XBL-button-crew from GameSpritesData.
                m_bottomBtns[i].Init(GameExtensions.FindSprite(m_Loader, "GameSpritesData", string.Format("ui-XBL-button-{0}", m_bottomBtns[i].name.ToLower())), eType, eid, checker, pcheck);
                // Type.GetMethod(string) only finds public methods, so a button named Crew reaches
                // the public OnClickCrew, while a name that matches only a private handler gets no
                // click listener at all.
                MethodInfo mInfo = GetType().GetMethod(string.Format("OnClick{0}", m_bottomBtns[i].name));
                if (mInfo != null)
                {
                    // mInfo is declared inside the loop, so each lambda captures its own method;
                    // OnChooseGameBottom is sent after that method has run.
                    m_bottomBtns[i].Button.onClick.AddListener(() =>
                    {
                        mInfo.Invoke(this, null);
                        EventSystem.S.Send(EventID.OnChooseGameBottom);
                    });
                }
                // Only Crew and Boat have a public OnClickThrough method here, and that method
                // becomes the purchase action of the button's through button.
                MethodInfo mInfoThrough = GetType().GetMethod(string.Format("OnClickThrough{0}", m_bottomBtns[i].name));
                if (mInfoThrough != null)
                {
                    m_bottomBtns[i].ThroughButton.Button.onClick.AddListener(() =>
                    {
                        mInfoThrough.Invoke(this, null);
                    });
                }
            }

            Show(true);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            SetBottomShow(true);

            UIMgr.S.OpenTopPanel(UIID.GameInfoPanel);

            // The sign panel opens here only after GamingScrollGroup.OnClickClose has stored
            // FirstShowSign as 1, so its first appearance always comes from closing the scroll
            // list.
            if (SignSystem.S.weekSignState.isSignAble && PlayerPrefs.GetInt("FirstShowSign", 0) == 1)
            {
                UIMgr.S.OpenPanel(UIID.SignPanel);
            }
            ShowOfflintTip();
            // Refreshes the task label as soon as the panel opens; the handler ignores its key
            // argument.
            OnTaskEventTrigger(0);
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            for (int i = 0; i < m_bottomBtns.Length; i++)
            {
                m_bottomBtns[i].Button.onClick.RemoveAllListeners();
            }


            m_ScrollGroup.Destroy();
            m_BtnMap.onClick.RemoveAllListeners();
            m_BtnShop.onClick.RemoveAllListeners();
            m_BtnTask.onClick.RemoveAllListeners();

            EventSystem.S.UnRegister(EventID.OnMapLevelUp, OnLevelUp);
            EventSystem.S.UnRegister(EventID.NewGame, SwitchLevelComplete);
            EventSystem.S.UnRegister(EventID.SwitchLevelComplete, SwitchLevelComplete);
            EventSystem.S.UnRegister(EventID.OnGoldTimeOver, OnGoldTimeOver);
            EventSystem.S.UnRegister(EventID.OnGoldTimeStart, OnGoldTimeStart);
            EventSystem.S.UnRegister(EventID.OnTaskAdd, OnTaskEventTrigger);
            EventSystem.S.UnRegister(EventID.OnTaskEventTrigger, OnTaskEventTrigger);

            m_InfoGroup.BeforeDestroy();
            m_CrewGroup.BeforeDestroy();
        }

        private void OnClickUpgrade()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            UIMgr.S.OpenPanel(UIID.UpgradePanel, UpgradePanel.UpgradeState.Boat);
        }

        private void OnClickBonus()
        {
            ShowScroll(false, GamingScrollGroup.ScrollType.Item);
            AudioMgr.S.PlaySound("Effect_Side");
            UIMgr.S.OpenPanel(UIID.BonusPanel, this);
            Show(false);
        }

        private void OnClickSetting()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound);
            UIMgr.S.OpenPanel(UIID.SettingPanel);
        }

        private void OnClickCompass()
        {
            ShowScroll(false, GamingScrollGroup.ScrollType.Item);
            AudioMgr.S.PlaySound("Effect_Side");
            UIMgr.S.OpenPanel(UIID.CompassPanel, this);
            Show(false);
        }

        /// <summary>
        /// A map level-up disables the map button until SwitchLevelComplete re-enables it.
        /// </summary>
        private void OnLevelUp(int key, params object[] param)
        {
            SetButtonEnable(false);
        }

        private void SwitchLevelComplete(int key, params object[] param)
        {
            Show(true);
            SetButtonEnable(true);

            // Asks for a rating while HasRate is still 0 and the player is on level 2 or higher;
            // this check reruns after every level switch and on NewGame.
            if (PlayerPrefs.GetInt("HasRate", 0) == 0 && DataClassHandler<GameData>.data.nowLevel >= 2)
            {
                UIMgr.S.OpenPanel(UIID.RatePanel);
            }
            ShowOfflintTip();
        }

        /// <summary>
        /// Gold time and level-up both toggle the same map button interactable flag, so whichever
        /// event arrives last decides its state.
        /// </summary>
        private void OnGoldTimeStart(int key, params object[] param)
        {
            SetMapButtonEnable(false);
        }

        private void OnGoldTimeOver(int key, params object[] param)
        {
            SetMapButtonEnable(true);
        }

        /// <summary>
        /// Each pass overwrites the same label, so the last task in the list decides the text. Zero
        /// progress shows its 1-based id (id 2 gives #3), progress below 1 shows a whole percent
        /// with spaces removed (0.456 gives 46%), and 1 or more shows OK. An empty list leaves the
        /// label unchanged.
        /// </summary>
        private void OnTaskEventTrigger(int key, params object[] param)
        {
            for (int i = 0; i < DataClassHandler<GameData>.data.taskData.GetCurrentTaskList().Count; i++)
            {
                var task = DataClassHandler<GameData>.data.taskData.GetCurrentTaskList()[i];
                float taskProgress = task.CheckComplete();
                if (Math.Abs(taskProgress - 0) < Mathf.Epsilon)
                {
                    m_TxtTaskProgess.text = string.Format("#{0}", task.id + 1);
                }
                else
                {
                    m_TxtTaskProgess.text = taskProgress < 1
                        ? string.Format("{0:P0}", taskProgress).Replace(" ", string.Empty)
                        : "OK";
                }
            }
        }

        private void SetButtonEnable(bool enable)
        {
            SetMapButtonEnable(enable);
        }

        private void SetMapButtonEnable(bool enable)
        {
            m_BtnMap.interactable = enable;
        }

        /// <summary>
        /// Showing brings the bottom bar back at once, while hiding defers SetBottomShow(false) to
        /// the callback handed to HideSubElements for the crew group.
        /// </summary>
        public void Show(bool isShow)
        {
            if (isShow)
            {
                SetBottomShow(true);
                ShowSubElements("GamingPanel_CrewGroup");
            }
            else
            {
                HideSubElements("GamingPanel_CrewGroup", () =>
                {
                    SetBottomShow(false);
                });
            }
        }

        /// <summary>
        /// 底部分页菜单栏
        /// </summary>
        /// <param name="state"></param>
        private void SetBottomShow(bool state)
        {
            for (int i = 0; i < m_bottomBtns.Length; i++)
            {
                m_bottomBtns[i].gameObject.SetActive(state);
            }
        }

        /// <summary>
        /// 离线收益提示
        /// </summary>
        private void ShowOfflintTip()
        {
            // When the gameplay manager reports the player was offline, the offline reward panel
            // opens with GameplayMgr.S.offlineMinutes.
            if (!GameplayMgr.S.CheckisOnline())
            {
                UIMgr.S.OpenPanel(UIID.OfflinePanel, GameplayMgr.S.offlineMinutes);
            }
        }

        /// <summary>
        /// When hiding, Show is never called, so the type argument only matters when isShow is
        /// true.
        /// </summary>
        private void ShowScroll(bool isShow, GamingScrollGroup.ScrollType type)
        {
            m_ScrollGroup.gameObject.SetActive(isShow);
            if (isShow)
            {
                m_ScrollGroup.Show(type);
            }
        }

        private void OnClickMap()
        {
            ShowScroll(false, GamingScrollGroup.ScrollType.Item);
            UIMgr.S.OpenPanel(UIID.CompassPanel);
            Show(false);
        }

        private void OnClickShop()
        {
            ShowScroll(false, GamingScrollGroup.ScrollType.Item);
            UIMgr.S.OpenPanel(UIID.BonusPanel, this);
        }

        /// <summary>
        /// Opens the motivation panel for the first current task, passing this panel's loader, two
        /// sidebar sprite names and the same #id+1 label that the progress text shows at zero
        /// progress.
        /// </summary>
        private void OnClickTask()
        {
            TaskRecorder task = DataClassHandler<GameData>.data.taskData.GetCurrentTaskList()[0];
            UIMgr.S.OpenPanel(UIID.MotivationPanel, MotivationPanel.MotivationTypeEnum.Task, task, m_Loader,
                "ui-RightSidebar-7", "ui-RightSidebar-7-mition", string.Format("#{0}", task.id + 1));
        }

        /// <summary>
        /// Hiring only happens while fewer crews are owned than TDCrewTable has rows. The
        /// &amp;&amp; short-circuits, so no gems are spent at the cap, and AddGems with the negated
        /// hire cost must succeed before GetRandomCrew runs.
        /// </summary>
        public void OnClickThroughCrew()
        {
            if (CrewMgr.S.GetOwnCrews().Count < TDCrewTable.count && PlayerInfoMgr.AddGems(-CrewMgr.S.GetCrewHireCost()))
            {
                CrewMgr.S.GetRandomCrew();
            }
        }

        /// <summary>
        /// The price is the unlock field of the carrier row at coreLvl + 2 (coreLvl 3 reads row 5).
        /// Only when AddCoins accepts the negated price does the boat level up, the effect play,
        /// the core level rise and OnCoreItemLevelUp fire; GamingScrollGroup handles that event by
        /// redrawing its list.
        /// </summary>
        public void OnClickThroughBoat()
        {
            TDCarrier carrierData = TDCarrierTable.GetData(DataClassHandler<GameData>.data.coreData.coreLvl + 2);
            BigInteger UnlockPrice = new BigInteger(carrierData.unlock);
            if (PlayerInfoMgr.AddCoins(-1 * UnlockPrice))
            {
                BoatMgr.S.LevelUp();
                AudioMgr.S.PlaySound("Effect_LevelUp");
                EventSystem.S.Send(EventID.ShowLevelUpEft);
                DataClassHandler<GameData>.data.coreData.AddCoreLvl();
                EventSystem.S.Send(EventID.OnCoreItemLevelUp);
            }
        }

        public BigInteger CheckCrewPrice()
        {
            return new BigInteger(CrewMgr.S.GetCrewHireCost());
        }

        /// <summary>
        /// Returns the same coreLvl + 2 row price that the purchase charges, or 0 once coreLvl
        /// reaches TDCarrierTable.count - 1, the same limit at which CheckBoatBtn stops offering
        /// the upgrade.
        /// </summary>
        public BigInteger CheckBoatPrice()
        {
            if (DataClassHandler<GameData>.data.coreData.coreLvl < TDCarrierTable.count - 1)
            {
                TDCarrier carrierData = TDCarrierTable.GetData(DataClassHandler<GameData>.data.coreData.coreLvl + 2);
                return new BigInteger(carrierData.unlock);
            }
            else
            {
                return new BigInteger(0);
            }
        }

        /// <summary>
        /// Public so the reflection lookup in OnUIInit can bind it to the bottom button of the same
        /// name; the same applies to the other public OnClick methods below.
        /// </summary>
        public void OnClickCrew()
        {
            ShowScroll(true, GamingScrollGroup.ScrollType.Crew);
        }

        public void OnClickBoat()
        {
            ShowScroll(true, GamingScrollGroup.ScrollType.Boat);
        }

        public void OnClickItem()
        {
            ShowScroll(true, GamingScrollGroup.ScrollType.Item);
        }

        public void OnClickFish()
        {
            ShowScroll(false, GamingScrollGroup.ScrollType.Item);
            UIMgr.S.OpenPanel(UIID.ArchivePanel);
        }

        public void OnClickSpin()
        {
            ShowScroll(false, GamingScrollGroup.ScrollType.Item);
            UIMgr.S.OpenPanel(UIID.WheelPanel, this);
            Show(false);
        }

        /// <summary>
        /// The crew badge is hidden while a scroll list is open, when every TDCrewTable crew is
        /// already in the crew map (logged as Crew Max), or when gems are below the hire cost.
        /// </summary>
        private bool CheckCrewBtn()
        {
            if (m_ScrollGroup.gameObject.activeSelf)
            {
                return false;
            }

            if (DataClassHandler<GameData>.data.crewData.CrewMap().Count >= TDCrewTable.count)
            {
                Log.w("Crew Max");
                return false;
            }

            if (DataClassHandler<GameData>.data.GetGems() < CrewMgr.S.GetCrewHireCost())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The boat badge is hidden while a list is open, once coreLvl reaches TDCarrierTable.count
        /// - 1, or when coins are below the coreLvl + 2 unlock price; with 10 carrier rows, for
        /// example, the offer stops at coreLvl 9.
        /// </summary>
        private bool CheckBoatBtn()
        {
            if (m_ScrollGroup.gameObject.activeSelf)
            {
                return false;
            }

            if (DataClassHandler<GameData>.data.coreData.coreLvl >= TDCarrierTable.count - 1)
            {
                return false;
            }

            TDCarrier carrierData = TDCarrierTable.GetData(DataClassHandler<GameData>.data.coreData.coreLvl + 2);
            BigInteger UnlockPrice = new BigInteger(carrierData.unlock);
            if (DataClassHandler<GameData>.data.GetCoins() < UnlockPrice)
            {
                return false;
            }
            return true;
        }
    }
}
