/*
 * Daily jackpot screen. On open it refreshes the joined state through CreditTaskMgr and shows a
 * participant count based on the minutes elapsed today, a pool of 30 tokens per participant and
 * today's date. It also builds one task item per daily task. Joining requires watching a rewarded
 * ad; a rewarded view starts the tasks and swaps the attend button for the attended marker. Task
 * items refresh on the task-checked event and are destroyed on close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditJackpotPanel : AbstractPanel
	{
		[SerializeField]
		private Text m_TxtTime;
		[SerializeField]
		private Text m_TxtPrizeTokens;
		[SerializeField]
		private Text m_TxtAttenders;

		[SerializeField]
		private Text m_TxtWarning;


		[SerializeField]
		private Button m_BtnRule;

		[SerializeField]
		private Button m_BtnAttend;
		[SerializeField]
		private GameObject m_ObjAttended;

		[SerializeField]
		private Button m_BtnBack;

		[SerializeField]
		private CreditTaskItemBase m_ItemBase;
		[SerializeField]
		private ScrollRect m_Scroll;

		private List<GameObject> m_ObjItems = new List<GameObject>();

		protected override void OnUIInit()
		{
			m_BtnRule.onClick.AddListener(OnClickRule);
			m_BtnAttend.onClick.AddListener(OnClickAttend);
			m_BtnBack.onClick.AddListener(OnClickBack);

			// Sets the default look: attend button shown, attended marker hidden. OnPanelOpen then
			// sets both from taskData.isJoined.
			m_BtnAttend.gameObject.SetActive(true);
			m_ObjAttended.SetActive(false);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			TSingleton<CreditTaskMgr>.S.CheckAttended();

			int numAttender = CalcParticipators();
			// Shows a pool of 30 tokens per participant, so 500 participants display 15000.
			m_TxtPrizeTokens.text = (30* numAttender).ToString();
			m_TxtAttenders.text = string.Format("{0}{1}", TDCreditLanguageTable.GetFormat("divide_participants"), numAttender);
			m_TxtTime.text = DateTime.Today.ToShortDateString();

			// The attend button and the warning show only while the player has not joined; the
			// attended marker shows only after joining.
			m_BtnAttend.gameObject.SetActive(!DataClassHandler<CreditLocalData>.data.taskData.isJoined);
			m_ObjAttended.SetActive(DataClassHandler<CreditLocalData>.data.taskData.isJoined);
			m_TxtWarning.gameObject.SetActive(!DataClassHandler<CreditLocalData>.data.taskData.isJoined);

			InitItems();

			//监听事件
			RegisterEvent(CreditEventID.OnCreditTaskChecked, UpdateItems);
		}

		protected override void OnClose()
		{
			base.OnClose();

			m_ObjItems.ForEach((p) => GameObject.Destroy(p));
			m_ObjItems.Clear();
		}

		private void InitItems()
		{
			int i = 0;
			foreach (var rec in DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap().Values)
			{
				GameObject obj = GameObject.Instantiate(m_ItemBase.gameObject);
				obj.transform.parent = m_Scroll.content;
				obj.transform.ResetTrans(1f);
				m_ObjItems.Add(obj);

				obj.GetComponent<CreditTaskItemBase>().UpdateItem(this, rec, i);
				i++;
			}
			m_ItemBase.gameObject.SetActive(false);
		}

		private void UpdateItems(int key, params object[] args)
		{
			for (int i = 0; i < m_ObjItems.Count; i++)
			{
				m_ObjItems[i].GetComponent<CreditTaskItemBase>().UpdateItem(this, i);
			}
		}

		//返回参加人数
		public int CalcParticipators()
		{
			// Proposes the minutes elapsed since midnight times a random factor from
			// RandomHelper.Range(10, 20) as the maximum, truncated to int. At 06:00 (360 minutes)
			// with a factor of 15, that gives 5400. SetMaxAttenderNum decides what attenderNum
			// becomes, and that value is returned.
			TimeSpan ts = DateTime.Now - DateTime.Today;
			DataClassHandler<CreditLocalData>.data.taskData.SetMaxAttenderNum((int)(ts.TotalMinutes * RandomHelper.Range(10, 20)));
			return DataClassHandler<CreditLocalData>.data.taskData.attenderNum;
		}

		private void OnClickAttend()
		{
			// Joining plays a forced rewarded ad on the "MainReward" placement; the outcome
			// arrives in OnAdFinishedEvent.
			AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true).SetPlacementID("MainReward").Show("CreditJackpotReward");
		}

		void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, bool isClickAd, string rewardID)
		{
			// Only an ad that was both shown and rewarded counts. Any other outcome leaves the
			// join state and the panel unchanged.
			if (isShowSuccess && isRewardSuccess)
			{
				TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null, TDCreditLanguageTable.GetFormat("divide_join_succ"));

				DataClassHandler<CreditLocalData>.data.taskData.StartTasks();

				// Applies the same visibility rules as OnPanelOpen, so the panel shows the new
				// joined state without being reopened.
				m_BtnAttend.gameObject.SetActive(!DataClassHandler<CreditLocalData>.data.taskData.isJoined);
				m_ObjAttended.SetActive(DataClassHandler<CreditLocalData>.data.taskData.isJoined);
				m_TxtWarning.gameObject.SetActive(!DataClassHandler<CreditLocalData>.data.taskData.isJoined);
			}
		}

		private void OnClickRule()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditJackpotRulePanel);
		}

		private void OnClickBack()
		{
			CloseSelfPanel();
		}
	}
}
