/*
 * Collects name, ID and comment text for a withdrawal. On confirm it opens the server-connect
 * panel and sends a withdraw request for the mission ID passed when this panel opened. A mask
 * panel is opened alongside it as a dependency.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
	public class CreditWithdrawConfirmPanel : AbstractPanel
	{
		[SerializeField] private InputField m_InputName;
		[SerializeField] private InputField m_InputID;
		[SerializeField] private InputField m_InputComment;
		[SerializeField] private Button m_BtnWithdraw;
		[SerializeField] private Button m_BtnBack;

		[SerializeField] private Text m_TxtWarning;

        private string m_MissionId;

		protected override void OnUIInit()
		{
			m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
			m_BtnBack.onClick.AddListener(OnClickBack);
        }

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1, null);

            // Without an argument m_MissionId keeps its previous value, which is null on first
            // use.
            if (args != null && args.Length > 0) m_MissionId = args[0].ToString();
			m_TxtWarning.text = TDCreditLanguageTable.GetFormat("withdraw_confirm_desc").Replace("\\n", "\n");
		}

		private void OnClickBack()
		{
			CloseSelfPanel();
		}

		private void OnClickWithdraw()
		{
			UIMgr.S.OpenTopPanel<CreditUI>(CreditUI.CreditServerConnectPanel, null);
			TSingleton<CreditServerMgr>.S.WithdrawRequest(m_MissionId, m_InputName.text, m_InputID.text, m_InputComment.text, "");
		}
	}
}
