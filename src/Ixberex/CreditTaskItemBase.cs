/*
 * Renders one task row: a 1-based number prefix, the task description formatted with progress, and
 * a toggle set to completion. The recorder from the first UpdateItem call is kept for index-only
 * refreshes and released on destroy.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
	public class CreditTaskItemBase : MonoBehaviour
	{
		[SerializeField] private Text m_TxtDesc;

		[SerializeField] private Toggle m_ToggleOK;

		private CreditTaskRecorder m_Recorder;

		/// <summary>
		/// 首次调用会传Recorder过来
		/// </summary>
		public void UpdateItem(AbstractPanel panel, CreditTaskRecorder recorder, int index)
		{
			m_Recorder = recorder;
			SetItemInfo(panel, recorder, index);

        }

        /// <summary>
        /// 持有Recorder的Item可以直接调用此方法
        /// </summary>
        public void UpdateItem(AbstractPanel panel, int index)
		{
			if (m_Recorder == null) return;

			SetItemInfo(panel, m_Recorder, index);
		}

		private void SetItemInfo(AbstractPanel panel, CreditTaskRecorder recorder, int index)
		{
            // Index is zero-based, so index 0 produces the prefix "1."; the description is then
            // appended after it.
            m_TxtDesc.text = string.Format("{0}.", index + 1);
            m_TxtDesc.text += recorder.completed ? TDCreditLanguageTable.GetFormat(recorder.GetConf().des, recorder.goal, recorder.goal)
                : TDCreditLanguageTable.GetFormat(recorder.GetConf().des, recorder.current, recorder.goal);

            m_ToggleOK.isOn = recorder.completed;
		}

		private void OnDestroy()
		{
			m_Recorder = null;
		}
	}
}
