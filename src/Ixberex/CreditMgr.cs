/*
 * Acts as the entry point for the credit feature. It sets up local data, starts the server, task
 * and wheel managers, registers UI panels by style, merges the credit tables into table loading,
 * and passes share, token and achievement calls on to local data or the server layer. Init
 * subscribes to the achievement-reached and user-info-fetched events before it requests user info,
 * so the follow-up fetches run only after the server answers. Local credit data is saved whenever
 * app focus changes or the app quits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class CreditMgr : TMonoSingleton<CreditMgr>
    {
        private string m_ShareTitle = "";
        private string m_ShareDesc  = "";
        private string m_ShareUrl   = "";


        private CreditLocalInfoMgr m_LocalInfo;


        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ///                                              Outer API Func Below                                          ///
        public enum CreditStyleType
        {
            Red = 0,
            Blue,
        }
        /// <summary>
        /// Chooses which panel set RegisterPanels adds; OnSingletonInit sets it to Blue.
        /// </summary>
        private CreditStyleType m_StyleType;


        public override void OnSingletonInit()
        {
            m_StyleType = CreditStyleType.Blue;
        }

        public void Init()
        {
            m_LocalInfo = new CreditLocalInfoMgr();

            // A positive result from the new-day check clears the daily parameters before any
            // manager reads local data.
            if (CustomExtensions.CheckIsNewDay(CreditDefine.SIGN_DAY_KEY) > 0)
            {
                DataClassHandler<CreditLocalData>.data.ResetDailyParams();
            }
            
            TSingleton<CreditServerMgr>.S.Init();
            TSingleton<CreditTaskMgr>.S.Init();
            TSingleton<CreditWheelMgr>.S.Init();


            Log.i("CreditMgr inited");
            // These registrations come before InitUserInfo below, so the fetched event raised by
            // its response is not missed.
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditAchievementReached, OnCreditAchiveComplete);
            TSingleton<EventSystem>.S.Register(CreditEventID.OnCreditUserInfoFetched, OnUserInfoFetched);
            TSingleton<CreditServerMgr>.S.InitUserInfo();
        }

        /// <summary>
        /// Runs after each user-data response that carries data, so binding an account or fetching
        /// user info again repeats these three requests.
        /// </summary>
        private void OnUserInfoFetched(int key, params object[] args)
        {
            TSingleton<CreditServerMgr>.S.GetMissionInfo();
            TSingleton<CreditServerMgr>.S.QueryGlobalMissionCompletion();
            TSingleton<CreditServerMgr>.S.GetWithdrawInfos();
        }


        public void RegisterPanels()
        {

            UIDataTable.SetABMode(true);          //  for Ap bundle loading
            // The common connect panel is added for every style; the switch then adds the
            // style-specific panels.
            RegisterCreditsPanel_Common();
            switch (m_StyleType)
            {
                case CreditStyleType.Red:
                    RegisterCreditsPanel_Red();
                    break;
                case CreditStyleType.Blue:
                    RegisterCreditsPanel_Blue();
                    break;
            }



        }


        /// <summary>
        /// merge credit metadata into the given metadata
        /// </summary>
        public TDTableMetaData [] CombineMetaData(TDTableMetaData [] origin)
        {
            // Holds six credit tables. With a 4-entry origin the result has 10 entries: origin at
            // indices 0-3 and these tables at 4-9, in this order.
            var credit_metaData = new TDTableMetaData[]{
                SydaTia.Game.TDCreditAchievementTable.metaData,
                SydaTia.Game.TDCreditConstTable.metaData,
                SydaTia.Game.TDCreditWheelTable.metaData,
                SydaTia.Game.TDCreditWithdrawTable.metaData,
                SydaTia.Game.TDCreditTaskTable.metaData,
                SydaTia.Game.TDCreditLanguageTable.GetLanguageMetaData(),
            };

            var all = new TDTableMetaData[origin.Length + credit_metaData.Length];
            origin.CopyTo(all, 0);
            credit_metaData.CopyTo(all, origin.Length);

            return all;
        }

        /// <summary>
        /// Expected to run after the tables merged by CombineMetaData are loaded; constants are
        /// initialised before the achievement server lookup is built.
        /// </summary>
        public void OnTableLoaded()
        {
            SydaTia.Game.TDCreditConstTable.InitConst();

            SydaTia.Game.TDCreditAchievementTable.InitAchievementServerDict();
        }


        public void ShowEntryUI()
        {
            UIMgr.S.OpenTopPanel<CreditUI>(CreditUI.CreditTopEntryPanel, null);
        }
        public void SetShareSlogan(string title, string desc, string url)
        {
            m_ShareTitle = title;
            m_ShareDesc = desc;
            m_ShareUrl = url;
        }
        /// <summary>
        /// Each call shares, applies the local share bonus and submits the daily share mission
        /// together, using the slogan last set by SetShareSlogan (empty strings if none was set).
        /// </summary>
        public void DoShare()
        {
            SocialMgr.S.ShareTextWithURL(m_ShareTitle, m_ShareDesc, m_ShareUrl);
            DataClassHandler<CreditLocalData>.data.DoShareBonus();
            CreditServerMgr.S.MissionSubmit(CreditDefine.MISSION_DAILY_SHARE);
        }


        /// <summary>
        /// Changes only the local point count; server responses that carry current_coin later
        /// overwrite it through SetPtCount.
        /// </summary>
        public void AddCreditsToken(BigInteger count)
        {
            DataClassHandler<CreditLocalData>.data.AddPtCount(count);
        }

        /// <summary>
        /// Broadcasts (typeId, dataVal), which each registered CreditAchievementHandler compares
        /// against its recorder's typeId, adding dataVal on a match.
        /// </summary>
        public void UpdateAchieveData(int typeId, int dataVal)
        {
            // apply value
            EventSystem.S.Send(CreditEventID.OnCreditAchievementTrigger, typeId, dataVal);
        }


        /// <summary>
        /// args[0] is the mission id, submitted with bonus 0, cost 0 and multiple 1 by default; the
        /// submit is skipped when there is no user id.
        /// </summary>
        private void OnCreditAchiveComplete(int key, params object[] args)
        {
            if (args == null || args.Length == 0)
                return;

            CreditServerMgr.S.MissionSubmit(args[0].ToString());
        }


        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ///                                              Inner Process                                              ///
        private void RegisterCreditsPanel_Common()
        {
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditServerConnectPanel, null, "CreditPanels_Common/CreditServerConnectPanel", true);
        }
        private void RegisterCreditsPanel_Blue()
        {
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditTopEntryPanel, null, "CreditPanels_Blue/CreditTopEntryPanel/CreditTopEntryPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditExchangePanel, null, "CreditPanels_Blue/CreditExchangePanel/CreditExchangePanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditMainPanel, null, "CreditPanels_Blue/CreditMainPanel/CreditMainPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditPopPrizePanel, null, "CreditPanels_Blue/CreditPopPrizePanel/CreditPopPrizePanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditCommonPopPanel, null, "CreditPanels_Blue/CreditCommonPopPanel/CreditCommonPopPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditPopRecordPanel, null, "CreditPanels_Blue/CreditPopRecordPanel/CreditPopRecordPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditWheelPanel, null, "CreditPanels_Blue/CreditWheelPanel/CreditWheelPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditJackpotPanel, null, "CreditPanels_Blue/CreditJackpotPanel/CreditJackpotPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditJackpotPopPanel, null, "CreditPanels_Blue/CreditJackpotPopPanel/CreditJackpotPopPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditJackpotRulePanel, null, "CreditPanels_Blue/CreditJackpotRulePanel/CreditJackpotRulePanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditWithdrawPanel, null, "CreditPanels_Blue/CreditWithdrawPanel/CreditWithdrawPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditWithdrawConfirmPanel, null, "CreditPanels_Blue/CreditWithdrawConfirmPanel/CreditWithdrawConfirmPanel_Blue", true);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditAchievementPanel, null, "CreditPanels_Blue/CreditAchievementPanel/CreditAchievementPanel_Blue", true);

        }
        private void RegisterCreditsPanel_Red()
        {
        }

        //// Unity call back func
        private void OnApplicationFocus(bool focusStatus)
        {
            // Saves on both gaining and losing focus, because focusStatus is not checked.
            DataClassHandler<CreditLocalData>.Save(false);
        }
        private void OnApplicationQuit()
        {
            DataClassHandler<CreditLocalData>.Save(false);
        }


        private void Test()
        {
        }
    }
}
