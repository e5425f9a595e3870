/*
 * Shows the jackpot rules over the mask panel, turning literal "\n" sequences and "<br>" tags in
 * the existing text into real line breaks.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditJackpotRulePanel : AbstractPanel
	{
		[SerializeField]
		private Button m_BtnBack;
		[SerializeField]
		private Text m_TxtRule;

		protected override void OnUIInit()
		{
			m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
			// Edits the label text in place, so later opens find nothing left to replace.
			m_TxtRule.text = m_TxtRule.text.Replace("\\n", "\n");
			m_TxtRule.text = m_TxtRule.text.Replace("<br>", "\n");
		}

		private void OnClickBack()
		{
			CloseSelfPanel();
		}

	}
}
