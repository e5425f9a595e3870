/*
 * Entry button that opens the credit main panel on top; it keeps no state.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;
using DG.Tweening;

namespace Ixberex
{
	public class CreditTopEntryPanel : AbstractPanel
	{
		[SerializeField]
		private Button m_BtnEnter;

		protected override void OnUIInit()
		{
			m_BtnEnter.onClick.AddListener(OnClickEnter);
		}


		protected override void OnPanelOpen(params object[] args)
		{
		}


		private void OnClickEnter()
		{
			TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditMainPanel);
		}


	}
}
