/*
 * Plays a box-opening sequence that reveals a list of equipment one item at a time, where a tap
 * reveals the rest at once and a second tap closes. OnPanelOpen sorts the items, picks the box
 * tier from their count and starts scale-in and wobble tweens; a coroutine then waits 1.1 s and
 * calls ShowBoxOpen. ShowBoxOpen and ShowGetItem form a chain: each reveal ends by cloning a card
 * and calling ShowBoxOpen again until the list runs out, which sets m_TillEnd. CloseSelf checks
 * that flag to choose between finishing at once and tearing down, handing back to a GetItemPanel
 * when one exists.
 */
using DG.Tweening;
using Ixberex;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class EquipBoxPanel : AbstractAnimPanel
	{
		[SerializeField]
		private Button m_BtnCloseMask;
		[SerializeField]
		private Image m_BoxImage;
		[SerializeField]
		private Image m_BoxShowEquip;
		[SerializeField]
		private Image m_GettingIcon;
		[SerializeField]
		private float[] m_ShowPos = new float[] { 50, 150 };
		[SerializeField]
		private GameObject m_BaseItem;
		private Transform m_GettingTrs;

		private List<TDEquipment> m_Equipments;
		private List<GameObject> m_Items;
		private int m_ShowIndex;		// 下一个待显示的序号
		private bool m_TillEnd;        // 是否已经全部显示
		private ResLoader m_Loader;
		private int m_BoxStar;
		private GetItemPanel m_GetItemPanel;

		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_GettingTrs = m_GettingIcon.transform.parent;
			m_BtnCloseMask.onClick.AddListener(CloseSelf);
			m_Items = new List<GameObject>();
			m_Loader = ResLoader.Allocate("EquipBoxPanel");
		}

		protected override void OnPanelOpen(params object[] args)
		{
			if (args != null && args.Length > 0)
			{
				m_Equipments = args[0] as List<TDEquipment>;
				// Ascending equipQua, so the lowest quality is revealed first.
				if (m_Equipments != null) m_Equipments.Sort((a, b) => { return a.equipQua.CompareTo(b.equipQua); });
				m_BoxStar = 0;
				// Counts of 8, 24 and 40 give tiers 1, 2 and 3, and any other count keeps tier 0;
				// for example, 24 items load "icon-boxes-box2-big".
				if (m_Equipments.Count == 8)
				{
					m_BoxStar = 1;
				}
				else if (m_Equipments.Count == 24)
				{
					m_BoxStar = 2;
				}
				else if (m_Equipments.Count == 40)
				{
					m_BoxStar = 3;
				}
				m_BoxImage.sprite = GameExtensions.FindSprite(m_Loader, "BonusSpritesData", "icon-boxes-box" + m_BoxStar + "-big");
			}

			const float boxLightDuration = .3f;
			m_BoxImage.transform.localScale = Vector3.zero;
			m_BoxImage.transform.DOScale(Vector3.one, boxLightDuration);

			Vector3 offset = new Vector3(0, 0, 5);
			float time = 0.13f;
			// DOLocalRotate sets absolute targets, so the box swings to +5°, then -10°, then +5°,
			// taking 0.13 s each. That is 0.39 s per pass, or about 1.17 s over three loops.
			DOTween.Sequence().Append(m_BoxImage.transform.DOLocalRotate(offset, time)).Append(m_BoxImage.transform.DOLocalRotate(-2 * offset, time)).Append(m_BoxImage.transform.DOLocalRotate(offset, time)).SetEase(Ease.Linear).SetLoops(3);
			// Looked up on each open; when it is null, closing falls back to the hide animation.
			m_GetItemPanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.GetItemPanel) as GetItemPanel;
			m_BoxShowEquip.gameObject.SetActive(false);
			// Resetting here makes a reopened panel start again from the first item.
			m_ShowIndex = 0;
			m_TillEnd = false;
			StartCoroutine(StartShowBox());
		}

		IEnumerator StartShowBox()
		{
			yield return new WaitForSeconds(1.1f);
			m_BoxShowEquip.gameObject.SetActive(true);
			ShowBoxOpen();
		}

		void ShowBoxOpen()
		{
			m_BoxImage.sprite = GameExtensions.FindSprite(m_Loader, "BonusSpritesData", "icon-boxes-box" + m_BoxStar + "(open)");
			if (m_Equipments != null && m_ShowIndex < m_Equipments.Count)
				ShowGetItem(m_Equipments[m_ShowIndex++]);
			else
				m_TillEnd = true;
		}

		private void ShowGetItem(TDEquipment conf)
		{
			m_BoxImage.DOKill(true);
			Anim.PlayJellyEffect(m_BoxImage.transform, 1.15f, 0.3f);
			// Completing any running tweens on the flying icon first keeps a new reveal from
			// fighting an old one for the same transform.
			m_GettingTrs.DOKill(true);
			// Start pose: y = m_ShowPos[0] (50 by default), turned -180° and at scale 0. The
			// tweens below bring it over 0.5 s to scale 1, no rotation and y = m_ShowPos[1] (150).
			m_GettingTrs.transform.localPosition = new Vector3(0, m_ShowPos[0], 0);
			m_GettingTrs.transform.localEulerAngles = new Vector3(0, 0, -180f);
			m_GettingTrs.transform.localScale = Vector3.zero;

			m_GettingTrs.GetComponent<Image>().color = conf.EquipColor;
			m_GettingIcon.sprite = FindSprite(conf.equipIcon, true);
			m_GettingTrs.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutExpo);
			m_GettingTrs.DORotate(Vector3.zero, 0.5f).SetEase(Ease.OutSine);
			// The card's scale tween calls ShowBoxOpen when it completes, so reveals run strictly
			// one after another.
			m_GettingTrs.DOLocalMoveY(m_ShowPos[1], 0.5f).OnComplete(() =>
			{
				// animation
				var item = GameObject.Instantiate(m_BaseItem);
				item.SetActive(true);
				// Position and scale are reset after parenting, so the card lands at the parent's
				// origin no matter where the prefab sat in world space. Child 0 must carry an
				// Image for the icon.
				item.transform.SetParent(m_BaseItem.transform.parent);
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.zero;
				item.transform.DOScale(Vector3.one * 0.6f, 0.3f).SetEase(Ease.InOutElastic).OnComplete(() =>
				{
					ShowBoxOpen();
				});
				item.GetComponent<Image>().color = conf.EquipColor;
				item.transform.GetChild(0).GetComponent<Image>().sprite = m_GettingIcon.sprite;
				m_Items.Add(item);
			});
		}
		/// <summary>
		/// Same end state as ShowGetItem without tweens: the icon sits at its final pose and the
		/// card at its final 0.6 scale.
		/// </summary>
		private void ShowGetItemAtOnce(TDEquipment conf)
		{
			m_GettingTrs.DOKill(true);
			m_GettingTrs.transform.localPosition = new Vector3(0, m_ShowPos[1], 0);
			m_GettingTrs.transform.localEulerAngles = Vector3.zero;
			m_GettingTrs.transform.localScale = Vector3.one;

			m_GettingTrs.GetComponent<Image>().color = conf.EquipColor;
			m_GettingIcon.sprite = FindSprite(conf.equipIcon, true);
			// animation
			var item = GameObject.Instantiate(m_BaseItem);
			item.SetActive(true);
			item.transform.SetParent(m_BaseItem.transform.parent);
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one * 0.6f;
			item.GetComponent<Image>().color = conf.EquipColor;
			item.transform.GetChild(0).GetComponent<Image>().sprite = m_GettingIcon.sprite;
			m_Items.Add(item);
		}

		protected override void BeforDestroy()
		{
			base.BeforDestroy();
			m_BtnCloseMask.onClick.RemoveAllListeners();
		}

		private void CloseSelf()
		{
			// While items are still revealing, the first tap flushes the rest and only a later tap
			// closes.
			if (m_TillEnd)
			{
				TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
				// The list comes from args by reference, so clearing it also empties the list the
				// opener passed.
				m_Equipments.Clear();
				m_Items.ForEach(p =>
				{
					GameObject.Destroy(p);
				});
				m_Items.Clear();
				if(m_GetItemPanel!=null)
				{
					CloseSelfPanel();
					m_GetItemPanel.CheckReward();
				}
				else
				{
					HideSelfWithAnim();	
				}
			}
			else
			{
				// This moves m_ShowIndex to the end. A reveal still in flight finishes its card,
				// and its ShowBoxOpen call then finds no items left.
				for (int i = m_ShowIndex; i < m_Equipments.Count; i++)
				{
					m_ShowIndex++;
					ShowGetItemAtOnce(m_Equipments[i]);
				}

				m_TillEnd = true;
			}
		}

		protected override void OnPanelHideComplete()
		{
			base.OnPanelHideComplete();
			CloseSelfPanel();
		}
	}
}
