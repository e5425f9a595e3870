/*
 * Records the first start date and counts signs, storing the whole days passed since that date
 * each time a sign is made.
 */
using System;

namespace Ixberex
{
    public class CreditSignData : DataDirtyHandler
    {
        public string strFirstStartTime;
        public int passDay = -1;

        public int signId = -1;
        public CreditSignData()
        {
            if (String.IsNullOrEmpty(strFirstStartTime))
            {
                strFirstStartTime = DateTime.Now.ToLongDateString();
            }
        }
        /// <summary>
        /// 获取开始签到，经历的天数
        /// </summary>
        public int GetPassDay()
        {
            // The saved string has no time of day, so days count from that midnight: a first start
            // at 23:00 and a sign the next day at 01:00 give 1.
            DateTime oldDate = DateTime.Parse(strFirstStartTime);
            TimeSpan ts = DateTime.Now - oldDate;
            return ts.Days;
        }

        public void DoSign()
        {
            // Starts at -1, so the first sign gives 0.
            signId++;
            passDay = GetPassDay();
            SetDataDirty();
            TSingleton<EventSystem>.S.Send<CreditEventID>(CreditEventID.OnCreditDoSign);
        }
    }
}
