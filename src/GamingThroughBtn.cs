/*
 * A small price badge beside a bottom button. StartChecker stores a visibility check and a price
 * source and registers for two event ids. Every event or click re-runs UpdateUI, which either
 * hides the badge or shows it with the current price in short form. Open chooses whether the
 * diamond or the coin icon is visible.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamingThroughBtn : MonoBehaviour
    {
        public enum ThroughType
        {
            Coin,
            Diamond,
            NULL
        }

        /// <summary>
        /// PriceChecker supplies the amount to display, and ThroughChecker decides whether the
        /// badge is shown.
        /// </summary>
        public delegate BigInteger PriceChecker();
        public delegate bool ThroughChecker();

        [SerializeField]
        private Button m_BgButton = null;
        [SerializeField]
        private GameObject m_DaimondRoot;
        [SerializeField]
        private GameObject m_CoinRoot;
        [SerializeField]
        private Text[] m_NumText;

        /// <summary>
        /// 0 means no event is registered, which UnRegisterEvent relies on before unregistering.
        /// </summary>
        private int m_EnableEventID = 0;
        private int m_DisableEventID = 0;

        private ThroughChecker m_Checker;
        private PriceChecker m_PriceChecker;

        private ThroughType m_Type;
        private BigInteger m_Price;
        public Button Button
        {
            get
            {
                return m_BgButton;
            }
        }

        private void Start()
        {
            m_BgButton.onClick.AddListener(() => {
                UpdateUI();
            });
        }

        public void Open(ThroughType type)
        {
            m_Type = type;
            m_Price = 0;
            m_DaimondRoot.SetActive(type == ThroughType.Diamond);
            m_CoinRoot.SetActive(type == ThroughType.Coin);
        }

        protected void OnDestroy()
        {
            UnRegisterEvent();
            m_BgButton.onClick.RemoveAllListeners();
        }

        public void StartChecker<T>(T enableEvent, T disableEvent, ThroughChecker checker, PriceChecker pchecker)
            where T : IConvertible
        {
            // Dropping the old ids first lets StartChecker be called again without registering the
            // callback twice.
            UnRegisterEvent();

            // IConvertible lets enum ids such as EventID be passed directly; ToInt32 turns them
            // into the int ids the event system uses.
            m_EnableEventID = enableEvent.ToInt32(null);
            m_DisableEventID = disableEvent.ToInt32(null);
            m_Checker = checker;
            m_PriceChecker = pchecker;

            UpdateUI();

            EventSystem.S.Register(m_EnableEventID, OnEventCallback);
            EventSystem.S.Register(m_DisableEventID, OnEventCallback);
        }

        private void UnRegisterEvent()
        {
            if (m_EnableEventID > 0)
            {
                EventSystem.S.UnRegister(m_EnableEventID, OnEventCallback);
            }

            if (m_DisableEventID > 0)
            {
                EventSystem.S.UnRegister(m_DisableEventID, OnEventCallback);
            }
        }

        private void OnEventCallback(int key, params object[] args)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            if (m_Checker == null)
            {
                gameObject.SetActive(false);
                return;
            }
            // Whenever a checker is present the price source is called too, so both must be
            // supplied together; every number text gets the same shortened price.
            m_Price = m_PriceChecker();

            gameObject.SetActive(m_Checker());
            for (int i = 0; i < m_NumText.Length; i++)
            {
                if (m_Price != null)
                {
                    m_NumText[i].text = m_Price.BigToShortString(BigIntToShortHelper.ShortType.ShortLine, string.Empty);
                }
            }
        }
    }
}
