/*
 * Jittered countdown that calls the virtual Create whenever it reaches zero and then restarts.
 * Each restart picks the base time plus or minus 5%, so a base of 10 gives 9.5 to 10.5 seconds.
 */
using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class TimeCreater
	{
		private float m_BaseTime;
		private float m_CalcTimer;
        private bool isInit = false;

		public TimeCreater(float time)
		{
			Init(time);
		}

		/// <summary>
		/// Init with the specified base time.
		/// </summary>
		/// <param name="time">Base time.</param>
		public void Init(float time)
		{
			m_BaseTime = time;
            Reset ();
            isInit = true;
		}

		public void Tick (float dt)
		{
			if (!isInit)
				return;
			
			if(m_CalcTimer > 0)
			{
				m_CalcTimer -= dt;
				if(m_CalcTimer <= 0)
				{
					Reset ();
					Create ();
				}
			}
		}

		public void Reset()
		{
            m_CalcTimer = m_BaseTime + RandomHelper.Range(-m_BaseTime * 0.05f,m_BaseTime * 0.05f);
        }

        public void ResetCreateTime(float time)
        {
            // The new base takes effect only at the next Reset, not on the countdown already in
            // progress.
            m_BaseTime = time;
        }

        public void Alloe()
        {
			// The countdown then expires on the next Tick whose step is at least 0.1.
			m_CalcTimer = 0.1f;
		}

		public virtual void Create()
		{
		}


	}
}
