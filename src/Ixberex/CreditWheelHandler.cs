/*
 * Submits the daily spin mission with the given amount; the extra parameters are ignored.
 */
using UnityEngine;

namespace Ixberex
{
    public class CreditWheelHandler
    {
        public void Handle(int amount, params object[] param)
        {
            TSingleton<CreditServerMgr>.S.MissionSubmit(CreditDefine.MISSION_DAILY_SPIN, amount);
        }
    }
}
