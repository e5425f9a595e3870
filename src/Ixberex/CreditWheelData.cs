/*
 * Wheel spins: chance starts at 10 and is spent by CalcWheelChance, which also adds to the running
 * total.
 */
using Ixberex;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditWheelData : DataDirtyHandler
	{
		//总览次数
		public int totalWheelCount = 0;

		//可转次数
		public int chance = 10;
		
		public bool CalcWheelChance(int count)
		{
			// With 2 chances left, a request for 3 is refused and nothing changes.
			if (count < 0 || chance - count < 0)
			{
				return false;
			}
			chance -= count;
			totalWheelCount += count;
			SetDataDirty();

			return true;
		}

		public void ResetWheel()
		{
			chance = 10;
			SetDataDirty();
		}

	}
}
