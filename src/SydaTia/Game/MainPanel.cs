using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The coin count, the buy button for the item that PlayerInfoMgr.GetCurrentID names, and the
    /// settings button.
    /// </summary>
    public class MainPanel : AbstractPanel
    {
        [SerializeField]
        private Text m_TxtCoins;

        [SerializeField]
        private UpgradeButton m_BtnUpgrade;

        [SerializeField]
        private Button m_BtnSetting;

        protected override void OnUIInit()
        {
            m_BtnSetting.onClick.AddListener(OnClickSetting);
            m_BtnUpgrade.actionClickSuccess = OnClickUpgradeFail;
        }

        protected override void OnPanelOpen(params object[] args)
        {
            RegisterEvent(EventID.OnCoinsAdd, OnCoinsAdd);
            UpdateCoins();

            int id = PlayerInfoMgr.GetCurrentID();
            m_BtnUpgrade.SetHandler(PlayerInfoMgr.GetItemData(id).GetHandler(), id);
        }

        private void OnCoinsAdd(int key, params object[] args)
        {
            UpdateCoins();
        }

        private void UpdateCoins()
        {
            m_TxtCoins.text = PlayerInfoMgr.playerCoins.ToString();
        }

        /// <summary>
        /// The button reports only failures; the state name is the language key of the message.
        /// </summary>
        private void OnClickUpgradeFail(FailClickState state)
        {
            TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get(state.ToString()));
        }

        private void OnClickSetting()
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.SettingPanel);
        }
    }
}
