/*
 * Wraps the credit HTTP calls for one user. Most request methods read the user id from local
 * credit data, return silently when it is empty, and pass a private callback to CreditHttpHandler.
 * Each callback checks the response code first, then writes points, achievement, withdraw or user
 * data into local credit data and raises an event so that UI and managers refresh. Init must run
 * before any request, because it creates the HTTP handler. InitUserInfo either registers a guest
 * or fetches the existing user, and both replies go through HandleUserData.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    public class CreditServerMgr : TSingleton<CreditServerMgr>
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        ///

        private string m_UUID = "";
        /// <summary>
        /// Holds the device id read in Init; it stays empty until then.
        /// </summary>
        public string uuId { get {  return m_UUID; } }


        ///////////////////////////////////////////////////////////////////////////////////////////
        ///


        private string m_ServerTimestamp = null;
        private CreditHttpHandler m_HttpHandler;

        public void Init()
        {

            m_UUID = DeviceID.Get();
            Log.i(">>>>>>" + m_UUID);

            WeShareMgr.S.Init();

            // Each successful social login stores the returned id in local data and marks the data
            // dirty so that it gets saved.
            WeShareMgr.OnLoginSuccess += (str) => {
                DataClassHandler<CreditLocalData>.data.wechatId = str;
                DataClassHandler<CreditLocalData>.data.SetDataDirty();
                Log.e(">>>>>>" + str);
            };
            m_HttpHandler = new CreditHttpHandler();
        }


        /// <summary>
        /// Zero means success. Any other code logs the code with the URL-decoded message and makes
        /// the caller drop the payload.
        /// </summary>
        private bool IsResponeseCodeOk(int code, string msg)
        {
            if (code != 0)
            {
                Debug.LogError($"{code} - {Uri.UnescapeDataString(msg)}");
                return false;
            }
            return true;
        }



        //================================================================================
        //  Api callback for credits
        //================================================================================
        public void InitUserInfo()
        {
            // Without a stored user id, the device registers as a guest instead of fetching info.
            // RegisterGuest and GetServerTime are the only requests here that run without a user
            // id.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
            {

                RegisterGuest();
                return;
            }

            GetUserInfo();

        }

        /// <summary>
        /// Counts one mission's records over the given number of days; the total is broadcast as a
        /// completion-queried event.
        /// </summary>
        public void QueryCompletionRecordCount(string missionId = null, int days = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;

            m_HttpHandler.QueryMissionRecord(
                DataClassHandler<CreditLocalData>.data.userId,
                HandleCompletionCountQuery,
                missionId,
                days);

        }

        /// <summary>
        /// Asks for all missions (null id, days 0) one page at a time; the records are passed to
        /// achievementData.UpdateNetData rather than raising an event.
        /// </summary>
        public void QueryGlobalMissionCompletion(int size = 30, int index = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;

            m_HttpHandler.QueryMissionRecord(
                DataClassHandler<CreditLocalData>.data.userId,
                HandleGlobalMissionQuery,
                null, 0, size, index);
        }


        public void GetServerTime()
        {

            // Keeps the health-check reply string as the latest server timestamp.
            m_HttpHandler.HealthCheck((string str) => { m_ServerTimestamp = str; });
        }


        public void RegisterGuest()
        {
            m_HttpHandler.RegisterGuest(HandleUserData);
        }


        public void BindUserWechat(string appId, string code)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;


            // Binds the social account to the current user; the reply updates user data and
            // triggers the user-info follow-up requests in CreditMgr again.
            m_HttpHandler.BindSocial(appId, DataClassHandler<CreditLocalData>.data.userId, code, CreditDefine.SOCIAL_WECHAT, HandleUserData);
        }

        public void GetUserInfo()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;


            m_HttpHandler.GetUserInfo(DataClassHandler<CreditLocalData>.data.userId, HandleUserData);
        }

        private void HandleUserData(CreditHttpPortData.UserDataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg))
            {
                if (data.data != null)
                {
                    // Success with data overwrites the local user fields before the fetched event
                    // is sent, so listeners see the new values. A response with no data raises no
                    // event.
                    DataClassHandler<CreditLocalData>.data.UpdateNetData(data.data);
                    EventSystem.S.Send(CreditEventID.OnCreditUserInfoFetched);

                    if (!string.IsNullOrEmpty(data.data.id))
                        DataAnalysisMgr.S.CustomEvent("user", data.data.id);
                }
            }
        }

        public void GetMissionInfo()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;


            m_HttpHandler.GetMissioninfo(DataClassHandler<CreditLocalData>.data.userId, UpdateMissions);
        }
        

        public void MissionSubmit(string missionId, int bonus = 0, int cost = 0, int multiple = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;


            m_HttpHandler.MissionSubmit(
                DataClassHandler<CreditLocalData>.data.userId,
                missionId,
                HandleMissionReward, bonus, cost, multiple);
        }


        /// <summary>
        /// Submits against an earlier record id with a fixed final argument of 2. The reply is only
        /// checked and logged; points are not updated.
        /// </summary>
        public void MissionSubmitMultple(string missionId, string recordId)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;


            m_HttpHandler.MissionSubmitMultiple(
                DataClassHandler<CreditLocalData>.data.userId,
                missionId,
                recordId,
                HandleMissionRewardMultiple,
                2);
        }


        /// <summary>
        /// Runs the same query as the two above, but the caller supplies the callback, so nothing
        /// is written to local data here.
        /// </summary>
        public void QueryMissionCompletion(Action<CreditHttpPortData.Mission_Query.DataReceive> handler, string missionId = null, int days = 1, int size = 30, int index = 1)
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;


            m_HttpHandler.QueryMissionRecord(DataClassHandler<CreditLocalData>.data.userId, handler, missionId, days, size, index);
        }

        private void UpdateMissions(CreditHttpPortData.Get_Mission_Info.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg))
            {
                if (data.data != null)
                {
                    for(int i = 0; i < data.data.Count; i ++)
                    {
                        // Only global-limit missions pass. Daily and any other types hit continue,
                        // which skips to the next loop entry. For example, entries [global A,
                        // daily B] update only A's recorder, and only if A has an achievement
                        // conf.
                        switch (data.data[i].limit_type)
                        {
                            case CreditDefine.MISSION_TYPE_GLOBAL:
                                break;
                            case CreditDefine.MISSION_TYPE_DAILY:
                            default:
                                continue;
                        }

                        var conf = SydaTia.Game.TDCreditAchievementTable.GetAchievementConf(data.data[i].id);
                        
                        if (conf != null)
                        {
                            // The server bonus is truncated to int before it updates the
                            // recorder's points.
                            DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveRecorder(conf.id).UpdatePt((int)data.data[i].bonus);
                        }
                    }

                    // Sent with no arguments, unlike CreditAchievementHandler, which attaches the
                    // recorder, so listeners must accept both forms.
                    EventSystem.S.Send(CreditEventID.OnCreditAchievementChecked);
                }
            }
        }

        private void HandleMissionReward(CreditHttpPortData.Mission_Submit.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg))
            {
                if (data.data != null)
                {
                    // The server's current coin total replaces the local point count. The event
                    // carries the mission id and record id, which match the inputs of
                    // MissionSubmitMultple.
                    DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);
                    EventSystem.S.Send(CreditEventID.OnCreditMissionVerified, data.data.record.mission_id, data.data.record.id);
                }
            }
        }


        private void HandleMissionRewardMultiple(CreditHttpPortData.Mission_Submit_Multi.DataReceive data)
        {
            IsResponeseCodeOk(data.code, data.msg);
        }

        private void HandleCompletionCountQuery(CreditHttpPortData.Mission_Query.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg))
            {
                if (data.data != null)
                {
                    EventSystem.S.Send(CreditEventID.OnCreditMissionCompletionQueried, data.data.total);
                }
            }
        }

        private void HandleGlobalMissionQuery(CreditHttpPortData.Mission_Query.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg))
            {
                if (data.data != null)
                {
                    DataClassHandler<CreditLocalData>.data.achievementData.UpdateNetData(data.data.records);
                }
            }
        }


        public void WithdrawRequest(string missionId, string realName, string cardId, string payRemark = "", string comment = "")
        {
            // A withdraw needs both a user id and a mission id; if either is empty, the method
            // returns without sending a request.
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId) || string.IsNullOrEmpty(missionId))
                return;


            m_HttpHandler.WithdrawRequest(DataClassHandler<CreditLocalData>.data.userId, missionId, realName, cardId, 
                HandleWithdraw, payRemark, comment);

        }

        public void GetWithdrawInfos()
        {
            if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.userId))
                return;

            m_HttpHandler.GetWithdrawInfo(DataClassHandler<CreditLocalData>.data.userId, RefreshWithdrawInfo);
        }


        private void HandleWithdraw(CreditHttpPortData.Withdraw_Request.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg))
            {
                if (data.data != null)
                {
                    // Points are set from the server balance after a withdraw, and then the
                    // progress event is raised.
                    DataClassHandler<CreditLocalData>.data.SetPtCount(data.data.current_coin);                   
                    EventSystem.S.Send(CreditEventID.OnCreditWithdrawProgressed);
                }
            }
        }

        private void RefreshWithdrawInfo(CreditHttpPortData.Get_Withdraw_Info.DataReceive data)
        {
            if (IsResponeseCodeOk(data.code, data.msg))
            {
                if (data.data != null)
                {
                    // Stores the day's exchange rate and the list of withdraw missions in local
                    // withdraw data.
                    DataClassHandler<CreditLocalData>.data.withdrawData.UpdateNetData(data.data.today_exchange_rate, data.data.missions);
                }
            }
        }
    }
}
