/*
 * Sets the object's Text to a credit-language string formatted from m_Key and m_Value, logging an
 * error when no Text exists.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
	public class AutoTranslation_Creditest : AutoTranslation
	{
		public override void Translate()
		{
			if (m_Text == null)
				m_Text = GetComponent<Text>();

			if (m_Text == null)
			{
				Log.e("Not Find Text Componment On:" + gameObject.name);
				return;
			}

			m_Text.text = TDCreditLanguageTable.GetFormat(m_Key, m_Value);
		}
	}
}
