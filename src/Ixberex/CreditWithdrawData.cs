/*
 * Withdrawal options. InitAll builds one item per withdraw config row the first time, or
 * re-attaches the dirty recorder to items loaded from a save. UpdateNetData replaces the items
 * with server records, prices each one at ratio times its amount, and then announces the fetch.
 */
using System.Collections.Generic;
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditWithdrawData : DataDirtyHandler
	{
		//是否已经提现过
		public bool hasWithdraw = false;

		//提现玩法条目
		public List<CreditWithdrawItemData> lstItems;

		public void InitAll()
		{
			if (lstItems == null)
			{
				lstItems = new List<CreditWithdrawItemData>();
				for (int i = 0; i < TDCreditWithdrawTable.dataList.Count; i++)
				{
					TDCreditWithdraw withdraw = TDCreditWithdrawTable.dataList[i];
					CreditWithdrawItemData item = new CreditWithdrawItemData();
					// Items share the parent's recorder so their changes mark the whole save
					// dirty. Items loaded from a save need it again, which is what the else branch
					// does.
					item.SetDirtyRecorder(m_Recorder);
					item.cash = double.Parse(withdraw.cash);
					item.needPt = withdraw.needPt;
					item.SetDataDirty();

					lstItems.Add(item);
				}
			}
			else
			{
				lstItems.ForEach((p) => p.SetDirtyRecorder(m_Recorder));
			}
			SetDataDirty();
		}

		public void UpdateNetData(int ratio, List<CreditHttpPortData.Get_Withdraw_Info.MissionRecord> records)
		{
			// A null record list keeps the current items and sends no event.
			if (records == null)
			{
				return;
			}

			lstItems.Clear();
			for (int i = 0; i < records.Count; i++)
			{
				CreditWithdrawItemData item = new CreditWithdrawItemData();
				item.SetDirtyRecorder(m_Recorder);
				item.cash = records[i].amount;
				item.text = records[i].text;
				item.desc = records[i].description;
				// With a ratio of 100 and an amount of 2.5, the item needs 250 points; fractions
				// are truncated toward zero.
				item.needPt = (int)(ratio * records[i].amount);
				item.missionId = records[i].id;
				item.SetDataDirty();

				lstItems.Add(item);
			}
			TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditWithdrawInfoFetched);
			SetDataDirty();
		}

	}

	public class CreditWithdrawItemData : DataDirtyHandler
	{
		public double cash;

		public int needPt;

		public string text;

		public string desc;

		public string missionId;
	}
}
