/*
 * Builds a prize wheel with one rotated segment per TDCreditWheelTable row and spends a spin
 * chance on each click. It then rotates the segment parent to a randomly picked reward index with
 * DOTween and grants the reward through a named handler when the spin ends. m_IsWheeling blocks
 * further spins and closing while the tween runs. Spin count and points labels refresh on open,
 * after each spend, after each spin and on OnCreditPtUpdate events.
 */
using System.Collections.Generic;
using DG.Tweening;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
	public class CreditWheelPanel : AbstractPanel
	{
		[SerializeField] private Button m_BtnWheel;
		[SerializeField] private Button m_BtnBack;

		[SerializeField] private GameObject m_ObjItemBase;
		[SerializeField] private Transform m_TrsItemParent;

		[SerializeField] private Text m_TxtPts;
		[SerializeField] private Text m_TxtWheelCount;

		private bool m_IsWheeling = false;
		private int m_RewardId;
		/// <summary>
		/// Angle added to each item's rotation and subtracted from the spin target; 22.5 is half a
		/// segment when there are 8 segments.
		/// </summary>
		private float m_Offset = 22.5f;
		private int m_WheelPiece = 8;

		private List<GameObject> m_ObjItems = new List<GameObject>();

		protected override void OnUIInit()
		{
			m_BtnBack.onClick.AddListener(OnClickBack);
			m_BtnWheel.onClick.AddListener(OnClickWheel);
            // The segment count comes from the table, replacing the default of 8, and sets the
            // angle per segment.
            m_WheelPiece = TDCreditWheelTable.count;
		}

		protected override void OnPanelOpen(params object[] args)
		{
            RegisterEvent(CreditEventID.OnCreditPtUpdate, UpdateWheelCount);

            InitWheelContent();
            UpdateWheelCount(0);
        }

        protected override void OnClose()
		{
			base.OnClose();
			// Items are destroyed on close and rebuilt on each open, so repeated openings do not
			// stack segments.
			m_ObjItems.ForEach(p =>
            {
                GameObject.Destroy(p);
            });

            m_ObjItems.Clear();
		}

		private void InitWheelContent()
		{
            float min = 360f / m_WheelPiece; //转盤最小旋轉度數
            for (int i = 0; i < m_WheelPiece; i++)
            {
                TDCreditWheel wheel = TDCreditWheelTable.dataList[i];

                GameObject item = Instantiate(m_ObjItemBase, m_TrsItemParent);
                item.transform.localPosition = Vector3.zero;
                // With 8 rows the segments are 45 degrees apart, so item 2 sits at 45 * 2 + 22.5 =
                // 112.5 degrees.
                item.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, min * i + m_Offset));
                item.GetComponent<CreditWheelItemBase>().UpdateItem(this, wheel,i);
                m_ObjItems.Add(item);
            }
		}

        private void UpdateWheelCount(int key, params object[] args)
        {
            m_TxtWheelCount.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.wheelData.chance);
            m_TxtPts.text = string.Format("{0}:\n{1}", TDCreditLanguageTable.GetFormat("points_yourpoints"), DataClassHandler<CreditLocalData>.data.strPt);
        }

        private void OnClickBack()
		{
			if (m_IsWheeling) return;

			CloseSelfPanel();
		}

		private void OnClickWheel()
		{
			if (m_IsWheeling) return;

			if (DataClassHandler<CreditLocalData>.data.wheelData.CalcWheelChance(1))
			{
                UpdateWheelCount(0);
                GoWheeling();
			}
		}

		private void GoWheeling(bool free = true)
		{
			m_IsWheeling = true;

			float min = 360f / m_WheelPiece; //轉盤最小旋轉度數
			m_RewardId = TSingleton<CreditWheelMgr>.S.GetRandomTarId();
			Log.i(m_RewardId);

			float maxZ = m_TrsItemParent.eulerAngles.z;
			// The target is 4 to 6 full turns, because integer Random.Range excludes 7, minus the
			// reward's segment angle and the offset. For example, 8 segments, reward 3 and 5 turns
			// give 1800 - 135 - 22.5 = 1642.5 degrees.
			m_TrsItemParent.DORotate(new Vector3(0, 0, 360 * Random.Range(4, 7) - m_RewardId * min - m_Offset), 4.5f, RotateMode.FastBeyond360).OnUpdate(() =>
			{
				float z = m_TrsItemParent.eulerAngles.z;
				float dis = 0f;
				if (z >= maxZ)
				{
					dis = z - maxZ;
				}
				else
				{
					dis = 360f - maxZ + z;
				}

				if (dis >= 35f)
				{
					maxZ = m_TrsItemParent.eulerAngles.z;
				}

			}).OnComplete(() =>
			{
				m_IsWheeling = false;
				OnWheelComplete();
			}).SetEase(Ease.InOutCubic);
		}

		private void OnWheelComplete()
		{
			TDCreditWheel wheelData = TDCreditWheelTable.dataList[m_RewardId];
            if (wheelData.amount>0)
            {
                //直接发奖
                CreditWheelHandler handler = CustomExtensions.CreateHandler<CreditWheelHandler>(wheelData.handlerName);
                handler.Handle(wheelData.amount);

                AdDisplayer.Builder().SetPlacementID("MainInter").Show("CreditWheelInter");
            }
            UpdateWheelCount(0);
        }
	}
}
