/*
 * Static record popup: opening shows the shared mask panel behind it, and the back button closes
 * it; it loads no data.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;
using DG.Tweening;

namespace Ixberex
{
	public class CreditPopRecordPanel : AbstractPanel
	{
		[SerializeField]
		private Button m_BtnBack;


		protected override void OnUIInit()
		{
			m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
		}

		private void OnClickBack()
		{
			CloseSelfPanel();
		}

	}
}
