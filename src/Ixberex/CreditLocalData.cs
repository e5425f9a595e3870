/*
 * Holds the saved credit state: a point total, daily counters, user identity, and the achievement,
 * task, wheel, withdraw and sign sub-objects, all reporting changes to CreditLocalInfoMgr's shared
 * dirty recorder. Points live in a BigInteger and are mirrored to strPt, the string kept with the
 * save, so every point setter writes both. After loading, OnDataLoadFinish rebuilds the
 * BigInteger, creates any absent sub-objects, and reattaches the recorder before running InitAll
 * where a sub-object has one.
 */
using UnityEngine;

namespace Ixberex
{
	public class CreditLocalData : IDataClass
	{
		/// <summary>
		/// Saved form of m_PtCount; it must parse as a number for OnDataLoadFinish.
		/// </summary>
		public string strPt = "0";
		public bool isShared = false;
		public int bonusCount = 0;
		public string lastPlayDateStr;
		BigInteger m_PtCount;
		public CreditAchieveData achievementData;
		public CreditTaskData taskData;
		public CreditWheelData wheelData;
		public CreditWithdrawData withdrawData;
		public CreditSignData signData;

		//用户个人信息
		public string userId;
		public string nickname;
		public string deviceId;
		public string wechatId;

		public CreditLocalData()
		{
			SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
		}

		public override void InitWithEmptyData()
		{
			Log.w("InitWithEmptyData");
			strPt = "0";
			achievementData = new CreditAchieveData();
			taskData = new CreditTaskData();
			wheelData = new CreditWheelData();
			withdrawData = new CreditWithdrawData();
			signData = new CreditSignData();
			// Runs after the sub-objects are created, because it writes wheelData and calls
			// taskData.ResetTask.
			ResetDailyParams();
		}

		public override void OnDataLoadFinish()
		{
			m_PtCount = new BigInteger(strPt);
			if (achievementData == null) achievementData = new CreditAchieveData();
			if (taskData == null) taskData = new CreditTaskData();
			if (wheelData == null) wheelData = new CreditWheelData();
			if (withdrawData == null) withdrawData = new CreditWithdrawData();
			if (signData == null) signData = new CreditSignData();

			achievementData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
			achievementData.InitAll();
			taskData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
			taskData.InitAll();
			wheelData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
			withdrawData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
			withdrawData.InitAll();
			signData.SetDirtyRecorder(CreditLocalInfoMgr.dataDirtyRecorder);
		}

		public void ResetData()
		{
			InitWithEmptyData();
		}

		public void AddPtCount(BigInteger count)
		{
			m_PtCount += count;
			// Clamped at zero: with 10 points, AddPtCount(-25) leaves 0, not -15.
			if (m_PtCount < 0) m_PtCount = 0;
			strPt = m_PtCount.ToString();
			TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditPtUpdate);
			SetDataDirty();
		}

		public void SetPtCount(BigInteger count)
		{
			m_PtCount = count;
			if (m_PtCount < 0) m_PtCount = 0;
			strPt = m_PtCount.ToString();
			TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditPtUpdate);
			SetDataDirty();
		}

		public BigInteger GetPts()
		{
			if (m_PtCount == null) m_PtCount = new BigInteger(strPt);
			return m_PtCount;
		}

		public void ResetDailyParams()
		{
			isShared = false;
			// Refills the wheel chance and the ad bonus count from the const table, then rebuilds
			// the daily tasks, dropping their progress.
			wheelData.chance = SydaTia.Game.TDCreditConstTable.GetKeyInt(CreditDefine.DAILY_WHEEL_LIMIT);
			bonusCount = SydaTia.Game.TDCreditConstTable.GetKeyInt(CreditDefine.DAILY_AD_LIMIT);
			taskData.ResetTask();
			SetDataDirty();
		}

		public void DoShareBonus()
		{
			if (!isShared)
			{
				isShared = true;
				SetDataDirty();
			}
		}

		public void DoAdBonus()
		{
			if (bonusCount > 0)
			{
				bonusCount--;
				SetDataDirty();
			}
		}

		public void UpdateNetData(CreditHttpPortData.UserData netData)
		{
			this.userId = netData.id;
			Log.e(this.userId);
			this.wechatId = netData.wechat_openid;
			this.nickname = netData.name;
			this.withdrawData.hasWithdraw = netData.has_withdrawn;
			// The server's coin value replaces the local total outright instead of being added to
			// it.
			m_PtCount = netData.coin;
			strPt = m_PtCount.ToString();
			TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditPtUpdate);
			SetDataDirty();
		}
	}


}
