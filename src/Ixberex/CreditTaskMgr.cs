/*
 * Makes the player an attender once all credit tasks are complete. When an attendance period is
 * over, it shows the jackpot popup and resets attendance. Init subscribes to task-check events and
 * checks continued tasks.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    public class CreditTaskMgr : TSingleton<CreditTaskMgr>
    {
        public void Init()
        {
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditTaskChecked, OnCreditTaskChecked);



            DataClassHandler<CreditLocalData>.data.taskData.CheckContinueTask();
        }

        public void CheckAttended()
        {
            if (DataClassHandler<CreditLocalData>.data.taskData.isAttender)
            {
                if (DataClassHandler<CreditLocalData>.data.taskData.AttendOverDay())
                {
                    // For example, 100 stored attenders and a draw of 12 give 17280, so the popup
                    // gets 518400 and a value between about 8640 and 10368.
                    int numAttender = Mathf.Max(DataClassHandler<CreditLocalData>.data.taskData.attenderNum, 1440 * RandomHelper.Range(10, 20));

                    UIMgr.S.OpenTopPanel<CreditUI>(CreditUI.CreditJackpotPopPanel, null, numAttender*30, numAttender * RandomHelper.Range(0.5f, 0.6f));

                    DataClassHandler<CreditLocalData>.data.taskData.ResetAttend();
                }
            }
        }

        private void OnCreditTaskChecked(int key, params object[] args)
        {
            if (DataClassHandler<CreditLocalData>.data.taskData.IsTasksAllComplete())
            {
                DataClassHandler<CreditLocalData>.data.taskData.BecomeAttender();
            }
        }
    }

}
