/*
 * Hub of the credit feature. It shows the player's nickname and token balance, refreshed by the
 * point-update and user-info events, and opens the withdraw, wheel, jackpot and achievement
 * panels. The more-ad button plays a rewarded ad only while bonusCount is positive. A rewarded
 * view adds the local bonus, raises the ad-show task check and submits the daily video mission.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditMainPanel : AbstractPanel
	{
		[SerializeField]
		private Image m_ImgPortrait;
		[SerializeField]
		private Text m_TxtName;
		[SerializeField]
		private Text m_TxtTokens;
		[SerializeField]
		private Button m_BtnWithdraw;
		[SerializeField]
		private Button m_BtnWheel;
		[SerializeField]
		private Button m_BtnJackpot;
		[SerializeField]
		private Button m_BtnMoreAd;
		[SerializeField]
		private Button m_BtnShare;
		[SerializeField]
		private Button m_BtnAchieve;
		[SerializeField]
		private Button m_BtnReport;

		[SerializeField]
		private Button m_BtnBack;

		protected override void OnUIInit()
		{
			m_BtnWithdraw.onClick.AddListener(OnClickWithDraw);
			m_BtnWheel.onClick.AddListener(OnClickWheel);
			m_BtnJackpot.onClick.AddListener(OnClickJackpot);
			m_BtnMoreAd.onClick.AddListener(OnClickMoreAd);
			m_BtnShare.onClick.AddListener(OnClickShare);
			m_BtnAchieve.onClick.AddListener(OnClickAchievement);
			m_BtnReport.onClick.AddListener(OnClickReport);

			m_BtnBack.onClick.AddListener(OnClickBack);

			// The report button stays hidden; nothing in this class shows it again.
			m_BtnReport.gameObject.SetActive(false);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			//监听事件
			RegisterEvent(CreditEventID.OnCreditPtUpdate, OnTokenUpdate);
			// These handlers cover later changes. The direct calls below fill both labels right
			// away, without waiting for an event.
			RegisterEvent(CreditEventID.OnCreditUserInfoFetched, OnUserInfoUpdate);

			//主动更新
			OnTokenUpdate(0);
			OnUserInfoUpdate(0);
		}

		protected override void OnClose()
		{
			base.OnClose();
		}

		private void OnTokenUpdate(int key, params object[] args)
		{
			m_TxtTokens.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.strPt);
		}

		private void OnUserInfoUpdate(int key, params object[] args)
		{
			// Replaces the word for "guest" with the word for "user" before the nickname is
			// displayed.
			string finalNickname = string.Format("{0}", DataClassHandler<CreditLocalData>.data.nickname);
			//双语化替换
			m_TxtName.text = finalNickname.Replace("游客", "用户");
		}

		private void OnClickWithDraw()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditWithdrawPanel);
		}

		private void OnClickWheel()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditWheelPanel);
		}

		private void OnClickJackpot()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditJackpotPanel);
		}

		private void OnClickMoreAd()
		{
			// When bonusCount is zero or less, a "WarningTomorrow" floating message is shown
			// instead of an ad.
			if (DataClassHandler<CreditLocalData>.data.bonusCount > 0)
			{
				AdDisplayer.Builder().SetOnAdShowResultCallback(OnAdFinishedEvent).SetForceShow(true).SetPlacementID("MainReward").Show("CreditBonusReward");
			}
			else
			{
				
				TSingleton<FloatMessage>.S.ShowMsg(TDCreditLanguageTable.GetFormat("WarningTomorrow"));
			}
		}

		private void OnClickShare()
		{
			TMonoSingleton<CreditMgr>.S.DoShare();
		}

		private void OnClickAchievement()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditAchievementPanel);
		}

		private void OnClickBack()
		{
			CloseSelfPanel();
		}

		private void OnClickReport()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditPopRecordPanel);
		}

		void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, bool isClickAd, string rewardID)
		{
			// Only a shown-and-rewarded ad counts. The local bonus is applied first, then the
			// CheckAdShow task event is sent, and finally the daily video mission is submitted to
			// the server with an amount of 0.
			if (isShowSuccess && isRewardSuccess)
			{
				//本地累加
				DataClassHandler<CreditLocalData>.data.DoAdBonus();
				TSingleton<EventSystem>.S.Send<CreditTaskType>(CreditTaskType.CheckAdShow);

				//服务器
				TSingleton<CreditServerMgr>.S.MissionSubmit(CreditDefine.MISSION_DAILY_VIDEO, 0, 0, 1);
			}
		}
	}
}
