/*
 * Shows one player's jackpot share. The pool and the participant count arrive as open arguments,
 * and the reward is the pool split evenly, capped at the configured daily jackpot credit. Closing
 * submits a positive reward as the daily bonus mission.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditJackpotPopPanel : AbstractPanel
	{
		[SerializeField]
		private Button m_BtnBack;
		[SerializeField]
		private Text m_TxtPt;
		[SerializeField]
		private Text m_TxtMan;
		[SerializeField]
		private Text m_TxtReward;

		private int m_Reward;

		protected override void OnUIInit()
		{
			m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
			m_Reward = 0;
			if (args != null && args.Length > 1)
			{
				int pt = int.Parse(args[0].ToString());
				// Parses the participant count as a float, truncates it, and raises it to at least
				// 1, so the division below never divides by zero.
				int man = (int)float.Parse(args[1].ToString());
				if (man < 1)
				{
					man = 1;
				}
				m_TxtPt.text = pt.ToString();
				m_TxtMan.text = man.ToString();
				// With a pool of 1000, 3 participants and a cap of 500, min(500, 333.33) gives
				// 333.
				m_Reward = (int)Mathf.Min(TDCreditConstTable.GetKeyInt(CreditDefine.DAILY_JACKPOT_CREDIT) * 1f, pt * 1f / man);
				m_TxtReward.text = m_Reward.ToString();
			}
		}

		private void OnClickBack()
		{
			// m_Reward is reset to 0 on every open, so a panel opened without both arguments
			// submits nothing.
			if (m_Reward > 0)
			{
				TSingleton<CreditServerMgr>.S.MissionSubmit(CreditDefine.MISSION_DAILY_BONUS, m_Reward, 0, 1);
			}
			CloseSelfPanel();
		}

	}
}
