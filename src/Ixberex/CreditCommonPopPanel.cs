/*
 * Shows a one-line warning over the shared mask panel, using the first open argument as the text;
 * the back button closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditCommonPopPanel : AbstractPanel
	{
		[SerializeField]
		private Text m_TxtWarning;
		[SerializeField]
		private Button m_BtnBack;

		protected override void OnUIInit()
		{
			m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
			if (args != null && args.Length > 0)
			{
				// An argument whose ToString is empty is shown as the literal text "null". With no
				// arguments, the label keeps its previous text.
				m_TxtWarning.text = string.IsNullOrEmpty(args[0].ToString()) ? "null" : args[0].ToString();
			}
		}

		private void OnClickBack()
		{
			CloseSelfPanel();
		}

	}
}
