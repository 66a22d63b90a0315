/*
 * Shows or hides a red-dot image by asking a caller-supplied checker whenever either of two events
 * fires. StartChecker may be called again: it drops the old subscriptions, stores the new event
 * ids and checker, draws once, and then subscribes.
 */
using System;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class RedPoint : MonoBehaviour
	{
		public delegate bool RedPointChecker();

		[SerializeField]
		private Image m_RedPoint;

		private int m_EnableEventID;
		private int m_DisableEventID;

		private RedPointChecker m_Checker;

		public void StartChecker<T>(T enableEvent, T disableEvent, RedPointChecker checker)
            where T : IConvertible
		{
			UnRegisterEvent();

			if (m_RedPoint == null)
			{
				m_RedPoint = GetComponent<Image>();
			}

			// Event values of any IConvertible type, such as enum members, become the int ids that
			// EventSystem uses.
			m_EnableEventID = enableEvent.ToInt32(null);
			m_DisableEventID = disableEvent.ToInt32(null);

			m_Checker = checker;

			UpdateUI();

			TSingleton<EventSystem>.S.Register(m_EnableEventID, OnEventCallback);
			TSingleton<EventSystem>.S.Register(m_DisableEventID, OnEventCallback);
		}

		protected void OnDestroy()
		{
			UnRegisterEvent();
		}

        private void UnRegisterEvent()
		{
			// Ids of 0 mean StartChecker never ran, so nothing is unregistered.
			if (m_EnableEventID > 0)
			{
				TSingleton<EventSystem>.S.UnRegister(m_EnableEventID, OnEventCallback);
			}
			if (m_DisableEventID > 0)
			{
				TSingleton<EventSystem>.S.UnRegister(m_DisableEventID, OnEventCallback);
			}
		}

		private void UpdateUI()
		{
			// Without a checker the dot stays hidden.
			if (m_Checker == null)
			{
				m_RedPoint.gameObject.SetActive(false);
				return;
			}
			m_RedPoint.gameObject.SetActive(m_Checker());
		}

		private void OnEventCallback(int key, params object[] args)
		{
			UpdateUI();
		}
	}
}
