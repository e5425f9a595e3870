/*
 * Saved progress of one credit task, counting current against goal and setting completed once
 * current reaches the goal. BindConf attaches the config and parses the goal; for unfinished tasks
 * it also creates the handler named in the config. Every change marks the data dirty.
 */
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditTaskRecorder : DataDirtyHandler
	{
		public int id;

		public int current;

		public int goal;

		public bool completed;

		private CreditTaskHandler m_Handler;

		private TDCreditTask m_Conf;

		public CreditTaskHandler GetHandler()
		{
			return m_Handler;
		}

		public TDCreditTask GetConf()
		{
			return m_Conf;
		}

		public void ResetData()
		{
			completed = false;
			current = 0;
			SetDataDirty();
		}
		public float GetCurProgress()
		{
			// For example, 3 of a goal of 5 gives 0.6. The value can exceed 1, because current
			// keeps growing past the goal.
			return (float)current / goal;
		}

		public void AddCurrent(int val)
		{
			if (val == 0)
			{
				return;
			}
			current += val;
			// Completion latches: once set, completed stays true until ResetData, even if a
			// negative value lowers current again.
			if (!completed && current >= goal)
			{
				completed = true;
			}
			SetDataDirty();
		}

		public void BindConf(TDCreditTask conf)
		{
			m_Conf = conf;
			id = conf.id;
			goal = int.Parse(conf.questGoal);
			if (!completed)
			{
				// Builds the handler type name by prefixing the config's handler name. Completed
				// tasks get no new handler, so GetHandler can return null for them.
				m_Handler = ("Ixberex.CreditTaskHandler_" + conf.handler).CreateHandler<CreditTaskHandler>();
			}
			SetDataDirty();
		}
	}
}
