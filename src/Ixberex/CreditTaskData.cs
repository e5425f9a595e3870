/*
 * Tracks daily credit tasks and attendance: one recorder per task config row, kept in a persisted
 * list and indexed by id through a lazily built dictionary, plus join and attendance flags.
 * ResetTask discards all recorders and rebuilds them through InitAll. StartTasks marks the player
 * as joined and registers each recorder with its handler; CheckContinueTask calls it again for a
 * joined player who is not an attender.
 */
using System;
using System.Collections.Generic;
using SydaTia.Game;
using QuickEngine.Extensions;
using UnityEngine;

namespace Ixberex
{
	public class CreditTaskData : DataDirtyHandler
	{
		public bool isJoined;
		public bool isAttender;
		public string lastAttTime = "";
		public int attenderNum;
		public List<CreditTaskRecorder> lstCreditTasks;
		Dictionary<int, CreditTaskRecorder> m_DicCreditTasks;

		public void InitAll()
		{
			for (int i = 0; i < TDCreditTaskTable.count; i++)
			{
				TDCreditTask task = TDCreditTaskTable.dataList[i];
				if (!GetDailyMap().ContainsKey(task.id))
				{
					CreditTaskRecorder recorder = new CreditTaskRecorder();
					recorder.SetDirtyRecorder(m_Recorder);
					recorder.BindConf(task);
					GetDailyMap().TryAddKey(recorder.id, recorder);
					lstCreditTasks.Add(recorder);
					SetDataDirty();
				}
				else
				{
					GetDailyMap()[task.id].SetDirtyRecorder(m_Recorder);
					GetDailyMap()[task.id].BindConf(task);
				}
			}

			SetDataDirty();
		}

		public Dictionary<int, CreditTaskRecorder> GetDailyMap()
		{
			if (m_DicCreditTasks == null)
			{
				m_DicCreditTasks = new Dictionary<int, CreditTaskRecorder>();
				if (lstCreditTasks == null)
				{
					lstCreditTasks = new List<CreditTaskRecorder>();
				}
				for (int i = 0; i < lstCreditTasks.Count; i++)
				{
					m_DicCreditTasks.Add(lstCreditTasks[i].id, lstCreditTasks[i]);
				}
			}

			return m_DicCreditTasks;
		}

		public void StartTasks()
		{
			isJoined = true;
			foreach (CreditTaskRecorder recordValue in GetDailyMap().Values)
			{
				if (recordValue.GetHandler() != null)
					recordValue.GetHandler().RegisterDataRecorder(recordValue);
			}

			SetDataDirty();
		}

		public bool IsTasksAllComplete()
		{
			foreach (CreditTaskRecorder task in GetDailyMap().Values)
			{
				// Returns true for an empty task table.
				if (!task.completed) return false;
			}

			return true;
		}

		public void ResetTask()
		{
			// Clearing both collections keeps the list and the dictionary in step; InitAll then
			// creates fresh recorders, so all task progress is lost.
			if (m_DicCreditTasks != null) m_DicCreditTasks.Clear();
			if (lstCreditTasks != null) lstCreditTasks.Clear();
			isJoined = false;
			InitAll();
			SetDataDirty();
		}

		public void ResetAttend()
		{
			isAttender = false;
			attenderNum = 0;
			SetDataDirty();
		}

		public bool AttendOverDay()
		{
			if (string.IsNullOrEmpty(lastAttTime)) return false;
			DateTime lastTime;
			if (!DateTime.TryParse(lastAttTime, out lastTime))
			{
				// A time that no longer reads (say, saved under another culture) counts from now.
				BecomeAttender();
				return false;
			}

			TimeSpan span = DateTime.Now - lastTime;
			Log.i("att pass: " + span.Days);
			// Days counts whole 24-hour spans: a last attendance yesterday at 10:00 with the time
			// now 09:00 gives 0, so the result is false.
			return span.Days > 0;
		}

		public void BecomeAttender()
		{
			isAttender = true;
			lastAttTime = DateTime.Now.ToString();
			SetDataDirty();
		}

		public void CheckContinueTask()
		{
			if (!isAttender && isJoined)
			{
				StartTasks();
			}
		}

		public void SetMaxAttenderNum(int count)
		{
			// Keeps the larger value: with 5 stored, passing 3 leaves 5 and passing 8 sets 8.
			attenderNum = Mathf.Max(count, attenderNum);
			SetDataDirty();
		}
	}
}
