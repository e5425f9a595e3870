/*
 * Registers UI panels with UIDataTable under resource paths. The static RegisterStaticPanel sets
 * the path prefixes, sets AB mode to false and registers only the logo panel, needing no module
 * instance. When the module wakes, OnComAwake sets the same prefixes, sets AB mode to true and
 * registers the remaining panels, ending with those of CreditMgr.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class UIDataModule : AbstractModule
    {
        public static void RegisterStaticPanel()
        {
            InitUIPath();

            // The mode is set before any panel is added here.
            UIDataTable.SetABMode(false);

            UIDataTable.AddPanelData<UIID>(UIID.LogoPanel, null, "LogoPanel/LogoPanel", true, UIDataTable.EPanelDataType.Normal);
        }

        protected override void OnComAwake()
        {
            InitUIPath();

            RegisterAllPanel();
        }

        /// <summary>
        /// Panel and page paths share one prefix whose {0} slot is a composite-format placeholder;
        /// filled with "Common/MsgBoxPanel" it reads "Resources/UI/Panels/Common/MsgBoxPanel". Both
        /// entry points call this first.
        /// </summary>
        static void InitUIPath()
        {
            PanelData.PREFIX_PATH = "Resources/UI/Panels/{0}";
            PageData.PREFIX_PATH = "Resources/UI/Panels/{0}";
        }

        /// <summary>
        /// Each call passes the panel's enum value, null, a path, a flag that is false only for
        /// AdDisplayer, and whether the panel is Normal or Child; values from EngineUI, SDKUI and
        /// UIID are mixed in one table.
        /// </summary>
        void RegisterAllPanel()
        {
            UIDataTable.SetABMode(true);

            UIDataTable.AddPanelData<EngineUI>(EngineUI.FloatMessagePanel, null, "Common/FloatMessagePanel", true, UIDataTable.EPanelDataType.Child);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.MsgBoxPanel, null, "Common/MsgBoxPanel", true, UIDataTable.EPanelDataType.Child);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.HighlightMaskPanel, null, "Guide/HighlightMaskPanel", true, UIDataTable.EPanelDataType.Normal);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.GuideHandPanel, null, "Guide/GuideHandPanel", true, UIDataTable.EPanelDataType.Normal);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.MaskPanel, null, "Common/MaskPanel", true, UIDataTable.EPanelDataType.Child);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.ColorFadeTransition, null, "Common/ColorFadeTransition", true, UIDataTable.EPanelDataType.Child);

            UIDataTable.AddPanelData<SDKUI>(SDKUI.AdDisplayer, null, "Common/AdDisplayer", false, UIDataTable.EPanelDataType.Child);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.OfficialVersionAdPanel, null, "OfficialVersionAdPanel", true, UIDataTable.EPanelDataType.Normal);

            UIDataTable.AddPanelData<UIID>(UIID.GuideWordsPanel, null, "GamePanel/GuideWordsPanel", true, UIDataTable.EPanelDataType.Normal);
            UIDataTable.AddPanelData<UIID>(UIID.WorldUIPanel, null, "GamePanel/WorldUIPanel", true, UIDataTable.EPanelDataType.Child);
            UIDataTable.AddPanelData<UIID>(UIID.LoadingPanel, null, "GamePanel/LoadingPanel", true, UIDataTable.EPanelDataType.Child);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.RatePanel, null, "GamePanel/RatePanel", true, UIDataTable.EPanelDataType.Normal);

            // 游戏
            UIDataTable.AddPanelData<UIID>(UIID.GamingPanel, null, "GamePanel/GamingPanel/GamingPanel", true, UIDataTable.EPanelDataType.Child);
            UIDataTable.AddPanelData<UIID>(UIID.MainPanel, null, "GamePanel/MainPanel/MainPanel", true, UIDataTable.EPanelDataType.Child);
            UIDataTable.AddPanelData<UIID>(UIID.MyInfoPanel, null, "GamePanel/MyInfoPanel/MyInfoPanel", true, UIDataTable.EPanelDataType.Child);
            // 功能
            UIDataTable.AddPanelData<UIID>(UIID.RulePanel, null, "GamePanel/RulePanel", true, UIDataTable.EPanelDataType.Normal);
            UIDataTable.AddPanelData<UIID>(UIID.OfflinePanel, null, "GamePanel/OfflinePanel", true, UIDataTable.EPanelDataType.Normal);
            // 设置
            UIDataTable.AddPanelData<UIID>(UIID.DeletePanel, null, "GamePanel/DeletePanel", true, UIDataTable.EPanelDataType.Normal);
            UIDataTable.AddPanelData<UIID>(UIID.SettingPanel, null, "GamePanel/SettingPanel", true, UIDataTable.EPanelDataType.Normal);

            UIDataTable.AddPanelData<UIID>(UIID.AutoMergePanel, null, "GamePanel/AutoMergePanel", true, UIDataTable.EPanelDataType.Normal);
            UIDataTable.AddPanelData<UIID>(UIID.ShopPanel, null, "GamePanel/ShopPanel", true, UIDataTable.EPanelDataType.Normal);
            UIDataTable.AddPanelData<UIID>(UIID.PrivacyPanel, null, "GamePanel/PrivacyPanel", true, UIDataTable.EPanelDataType.Normal);

            // CreditMgr's panels are registered last, after AB mode has been set to true above.
            TMonoSingleton<CreditMgr>.S.RegisterPanels();
        }
    }
}
