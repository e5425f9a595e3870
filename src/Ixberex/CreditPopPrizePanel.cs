/*
 * Prize popup with two looks, red pack or token, chosen by parsing the first open argument into
 * PrizeTypeEnum.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditPopPrizePanel : AbstractPanel
	{
		public enum PrizeTypeEnum
		{
			Redpack,
			Token,
		}

		[SerializeField]
		private GameObject m_ObjRedpack;
		[SerializeField]
		private GameObject m_ObjToken;
		[SerializeField]
		private GameObject m_ObjWarning;
		[SerializeField]
		private Text m_TxtPack;
		[SerializeField]
		private Text m_TxtToken;
		[SerializeField]
		private Button m_BtnOpenPack;
		[SerializeField]
		private Button m_BtnGetToken;

		protected override void OnUIInit()
		{
			// Both buttons share one handler, which only closes the panel.
			m_BtnOpenPack.onClick.AddListener(OnClickGet);
			m_BtnGetToken.onClick.AddListener(OnClickGet);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
			if (args != null && args.Length > 0)
			{
				PrizeTypeEnum type = args[0].ToString().GetStringEnum<PrizeTypeEnum>();

				// Only these two cases toggle the views. A type matching neither case leaves both
				// objects as they were after the previous open.
				switch (type)
				{
					case PrizeTypeEnum.Redpack:
						m_ObjRedpack.SetActive(true);
						m_ObjToken.SetActive(false);
						break;
					case PrizeTypeEnum.Token:
						m_ObjRedpack.SetActive(false);
						m_ObjToken.SetActive(true);
						break;
				}
			}
		}

		private void OnClickGet()
		{
			CloseSelfPanel();
		}

	}
}
