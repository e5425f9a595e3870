/*
 * Spinner shown while a withdrawal is processed. It spins the image endlessly and listens for
 * withdraw progress. It closes with a success message when progress arrives, or with a timeout
 * message after 10 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;
using DG.Tweening;

namespace Ixberex
{
	public class CreditServerConnectPanel : AbstractPanel
	{
		[SerializeField]
		private Image m_ImgLoading;

		private int m_TimeoutTimer = -1;

		protected override void OnUIInit()
		{
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

			RegisterEvent(CreditEventID.OnCreditWithdrawProgressed, OnCreditWithdrawProgressed);

			// Rotates the image 10 degrees every 0.2 seconds, looping incrementally until DOKill
			// runs on close or on success.
			m_ImgLoading.transform.DORotate(Vector3.forward * 10f, 0.2f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental);

			//由于客户端比较耗时等待，所以等了10秒自动关闭
			CleanTimer();
			m_TimeoutTimer = TMonoSingleton<Timer>.S.Post2Really(OnConnectTimeout, 10f);
		}

		protected override void OnClose()
		{
			base.OnClose();
			m_ImgLoading.transform.DOKill();
		}

		private void OnConnectTimeout(int count)
		{
			TSingleton<FloatMessage>.S.ShowMsg(TDCreditLanguageTable.GetFormat("WithdrawTimeout"));
			CleanTimer();
			CloseSelfPanel();
		}

		private void CleanTimer()
		{
			// Timer ids of 0 or below count as "no timer". Resetting to -1 makes a second call do
			// nothing.
			if (m_TimeoutTimer > 0)
			{
				TMonoSingleton<Timer>.S.Cancel(m_TimeoutTimer);
				m_TimeoutTimer = -1;
			}
		}

		private void OnCreditWithdrawProgressed(int key, params object[] args)
		{
			TSingleton<FloatMessage>.S.ShowMsg(TDCreditLanguageTable.GetFormat("withdraw_succ"));
			m_ImgLoading.transform.DOKill();
			CleanTimer();
			CloseSelfPanel();
		}

	}
}
