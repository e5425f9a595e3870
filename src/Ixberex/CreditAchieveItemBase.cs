/*
 * Renders one achievement row from a CreditAchieveRecorder. Difficulty picks the icon sprite,
 * completion picks the icon background and shows the item background, and the title, points and
 * progress description come from the credit language table. The first UpdateItem overload stores
 * the recorder so that later refreshes can use the two-argument overload, and OnDestroy drops it.
 */
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
	public class CreditAchieveItemBase : MonoBehaviour
	{
		[SerializeField] private Image m_ImgIcon;
		[SerializeField] private Image m_ImgIconBg;
		[SerializeField] private Text m_TxtTitle;
		[SerializeField] private Text m_TxtDes;
		[SerializeField] private Text m_TxtPt;
		[SerializeField] private Image m_ItemBg;

		private CreditAchieveRecorder m_Recorder;

		/// <summary>
		/// 首次调用会传Recorder过来
		/// </summary>
		public void UpdateItem(AbstractPanel panel, CreditAchieveRecorder recorder, int index)
		{
			m_Recorder = recorder;
			SetItemInfo(panel, recorder, index);

        }

        /// <summary>
        /// 持有Recorder的Item可以直接调用此方法
        /// </summary>
        public void UpdateItem(AbstractPanel panel, int index)
		{
			// Returns without drawing if the recorder-taking overload was never called on this
			// item.
			if (m_Recorder == null) return;

			SetItemInfo(panel, m_Recorder, index);
		}

		private void SetItemInfo(AbstractPanel panel, CreditAchieveRecorder recorder, int index)
		{
			// Difficulty values outside 1 to 4 match no case and leave the current icon sprite
			// unchanged.
			switch (recorder.GetConf().difficulty)
			{
				case 1:
					m_ImgIcon.sprite = panel.FindSprite("ganjun_04");
					break;
				case 2:
					m_ImgIcon.sprite = panel.FindSprite("ganjun_03");
					break;
				case 3:
					m_ImgIcon.sprite = panel.FindSprite("ganjun_02");
					break;
				case 4:
					m_ImgIcon.sprite = panel.FindSprite("ganjun_01");
					break;
			}
			m_ImgIconBg.sprite = recorder.completed ? panel.FindSprite("yuanprize_01") : panel.FindSprite("yuanprize_02");
			m_ItemBg.gameObject.SetActive(recorder.completed);

			m_TxtPt.text = string.Format("{0}{1}", recorder.GetPtNum(), TDCreditLanguageTable.GetFormat("achievement_unit"));
			m_TxtTitle.text = TDCreditLanguageTable.GetFormat(recorder.GetConf().title);

			// A completed entry passes goal for both format arguments, so with goal 10 both
			// placeholders show 10 whatever current holds.
			m_TxtDes.text = recorder.completed ? TDCreditLanguageTable.GetFormat(recorder.GetConf().des, recorder.goal, recorder.goal)
				: TDCreditLanguageTable.GetFormat(recorder.GetConf().des, recorder.current, recorder.goal);
		}

		private void OnDestroy()
		{
			m_Recorder = null;
		}
	}
}
