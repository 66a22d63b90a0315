/*
 * Top HUD showing coins, gems, the current map's icon and name, equipped item icons, and a slider
 * of progress toward the next map's cost. Each display reads from the player and game data
 * singletons in OnOpen and again when its event fires. New game and level-switch events both
 * refresh coins and the map icon. Gem fly events play a flight effect toward the gem counter and
 * add the gems only when that effect completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class GameInfoPanel : AbstractPanel
    {
        [SerializeField]

        private Image m_FishIcon;
        [SerializeField]
        private Text m_MapName;
        [SerializeField]
        private Text m_TxtCoins;
        [SerializeField]
        private Slider m_CoinSlider;
        [SerializeField]
        private Text m_TxtGems;
        [SerializeField]
        private Button m_BtnSetting;
        [SerializeField]
        private Image[] m_EquipIcons;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnSetting.onClick.AddListener(OnClickSetting);
            TSingleton<EventSystem>.S.Register(EventID.OnCoinsAdd, UpdateCoins);
            TSingleton<EventSystem>.S.Register(EventID.OnGemAdd, UpdateGems);
            TSingleton<EventSystem>.S.Register(EventID.RefeshEquip, UpdateEquip);
            TSingleton<EventSystem>.S.Register(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.Register(EventID.SwitchLevelComplete, SwitchLevelComplete);
            TSingleton<EventSystem>.S.Register(EventID.NewGame, SwitchLevelComplete);
            TSingleton<EventSystem>.S.Register(EventID.OnGemFly, OnGemFly);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            // Passing only the key leaves args empty, so these first refreshes skip the pulse
            // animations.
            UpdateCoins(0);
            UpdateGems(0);
            UpdateEquip(0);
            UpdateFishIcon(0);
        }

        void UpdateCoins(int key, params object[] args)
        {
            // The leading $ is a literal dollar sign placed before the short coin string, whose
            // parts are split by a line break.
            var str = $"${BigIntToShortHelper.BigToShortString(PlayerInfoMgr.playerCoins, BigIntToShortHelper.ShortType.LongLine, "\n")}";
            if (PlayerInfoMgr.playerCoins >= new BigInteger("1000000000000"))
            {
                // From 10^12 coins up, the text after the line break is wrapped in a size-35 tag
                // so the second line renders smaller.
                str = str.Replace("\n", "\n<size=35>");
                if (!str[str.Length - 1].Equals(">"))
                {
                    str = str.Insert(str.Length, "</size>");
                }
            }
            m_TxtCoins.text = str;

            if (DataClassHandler<GameData>.data.nowLevel < TDMapTable.count)
            {
                m_CoinSlider.gameObject.SetActive(true);
                // The slider shows coins as a fraction of the next map's cost. The BigInteger is
                // scaled by 1,000,000 before dividing to keep six decimals: 250 coins against a
                // cost of 1000 gives 250000, then 0.25. Coins above the cost set the slider to 1.
                if (TDMapTable.GetCostByIndex(DataClassHandler<GameData>.data.nowLevel) >= DataClassHandler<GameData>.data.GetCoins())
                {
                    var temp = DataClassHandler<GameData>.data.GetCoins() * 1000000 / TDMapTable.GetCostByIndex(DataClassHandler<GameData>.data.nowLevel);
                    m_CoinSlider.value = (float)(double.Parse(temp.ToString()) / 1000000);
                }
                else
                {
                    m_CoinSlider.value = 1;
                }
            }
            else
            {
                // Hidden once nowLevel reaches the map count, since no next map has a cost to
                // show.
                m_CoinSlider.gameObject.SetActive(false);
            }

            // A true first argument pulses the coin text to 1.15 and back over 0.2 s. Killing
            // running tweens and resetting the scale first keeps rapid pulses from stacking.
            if (args.Length > 0 && (bool)args[0])
            {
                m_TxtCoins.transform.DOKill();
                m_TxtCoins.transform.localScale = Vector3.one;
                m_TxtCoins.transform.DOScale(Vector3.one * 1.15f, 0.1f).OnComplete(() =>
                {
                    m_TxtCoins.transform.DOScale(Vector3.one, 0.1f);
                });
            }
        }

        void UpdateGems(int key, params object[] args)
        {
            m_TxtGems.text = PlayerInfoMgr.playerGems.ToString();
            // Unlike the coin counter, any argument at all triggers the gem pulse, which scales to
            // 1.3.
            if (args != null && args.Length > 0)
            {
                m_TxtGems.transform.DOKill();
                m_TxtGems.transform.localScale = Vector3.one;
                m_TxtGems.transform.DOScale(Vector3.one * 1.3f, 0.1f).OnComplete(() =>
                {
                    m_TxtGems.transform.DOScale(Vector3.one, 0.1f);
                });
            }
        }

        private void OnGemFly(int key, params object[] param)
        {
            if (param != null && param.Length > 0)
            {
                // param[0] is a position string split on '|', param[1] the gem count, and param[2]
                // whether to use the big effect.
                var sourcePos = param[0].ToString().String2Vector3('|');
                var diamond = int.Parse(param[1].ToString());
                var isbig = (bool)param[2];
                if (!isbig)
                {
                    // Gems are credited in the effect's completion callback, so the counter
                    // changes only when the flight ends.
                    TMonoSingleton<EffectControl>.S.PlayGetDiamondEffect(m_TxtGems.transform, sourcePos, m_TxtGems.transform.localPosition, () =>
                    {
                        PlayerInfoMgr.AddGems(diamond);
                    }, 0.6f);
                }
                else
                {
                    TMonoSingleton<EffectControl>.S.PlayGetDiamondBigEffect(m_TxtGems.transform, sourcePos, m_TxtGems.transform.localPosition, () =>
                    {
                        PlayerInfoMgr.AddGems(diamond);
                    }, 0.6f);
                }
            }
        }

        void UpdateFishIcon(int key, params object[] args)
        {
            // Reads the map data for nowLevel. SetNativeSize then resizes the icon to match its
            // new sprite.
            var data = TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel);
            m_FishIcon.sprite = FindSprite(data.mapIcon);
            m_FishIcon.SetNativeSize();
            m_MapName.text = TDLanguageTable.Get(data.mapName);
        }

        void UpdateEquip(int key, params object[] args)
        {
            var equipIds = TSingleton<EquipMgr>.S.GetEquipedList();
            for (var i = 0; i < m_EquipIcons.Length; i++)
            {
                // An id of -1 marks an empty slot: the icon is made fully transparent rather than
                // deactivated, and keeps its old sprite. The equipped list needs at least as many
                // entries as there are icon slots.
                if (equipIds[i] == -1)
                {
                    m_EquipIcons[i].color = new Color(1, 1, 1, 0);
                }
                else
                {
                    var data = TDEquipmentTable.GetData(equipIds[i]);
                    m_EquipIcons[i].sprite = FindSprite(data.equipIcon);
                    m_EquipIcons[i].color = new Color(1, 1, 1, 1);
                }
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnSetting.onClick.RemoveAllListeners();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnCoinsAdd, UpdateCoins);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGemAdd, UpdateGems);
            TSingleton<EventSystem>.S.UnRegister(EventID.RefeshEquip, UpdateEquip);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.UnRegister(EventID.SwitchLevelComplete, SwitchLevelComplete);
            // NewGame shares the SwitchLevelComplete handler, so it is unregistered with that
            // handler too.
            TSingleton<EventSystem>.S.UnRegister(EventID.NewGame, SwitchLevelComplete);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnGemFly, OnGemFly);


        }

        void OnClickSetting()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SettingPanel);
        }

        private void OnLevelUp(int key, params object[] param)
        {
            UpdateFishIcon(0);
        }

        private void SwitchLevelComplete(int key, params object[] param)
        {
            UpdateCoins(0);
            UpdateFishIcon(0);
        }
    }
}
