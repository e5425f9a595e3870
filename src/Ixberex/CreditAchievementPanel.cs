/*
 * Lists the credit achievements in a scroll view. On open it clones the template item once per
 * entry of the achievement map, parents each clone under the scroll content, hands it its record
 * and index, and then hides the template. Each achievement-checked event refreshes every clone by
 * its index. Closing destroys the clones, so the next open builds them again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditAchievementPanel : AbstractPanel
	{
		[SerializeField]
		private Text m_TxtTitle;
		[SerializeField]
		private Button m_BtnBack;

		[SerializeField]
		private CreditAchieveItemBase m_ItemBase;
		[SerializeField]
		private ScrollRect m_Scroll;

		/// <summary>
		/// Holds the clones in map order. A clone's position in this list is the index given to
		/// UpdateItem, so refreshes depend on that order.
		/// </summary>
		private List<GameObject> m_ObjItems = new List<GameObject>();

		protected override void OnUIInit()
		{
			m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			RegisterEvent(CreditEventID.OnCreditAchievementChecked, UpdateItems);

			InitItems();
		}

		protected override void OnClose()
		{
			base.OnClose();

			m_ObjItems.ForEach((p) => GameObject.Destroy(p));
			m_ObjItems.Clear();
		}

		private void InitItems()
		{
			int i=0;
			foreach (var rec in DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveMap().Values)
			{
				GameObject obj = GameObject.Instantiate(m_ItemBase.gameObject);
				obj.transform.parent = m_Scroll.content;
				obj.transform.ResetTrans(1f);
				m_ObjItems.Add(obj);

				obj.GetComponent<CreditAchieveItemBase>().UpdateItem(this, rec, i);
				i++;
			}
			m_ItemBase.gameObject.SetActive(false);
		}

		private void UpdateItems(int key, params object[] args)
		{
			for (int i=0; i<m_ObjItems.Count; i++)
			{
				m_ObjItems[i].GetComponent<CreditAchieveItemBase>().UpdateItem(this, i);
			}
		}

		private void OnClickBack()
		{
			CloseSelfPanel();
		}
	}
}
