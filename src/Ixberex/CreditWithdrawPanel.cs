/*
 * Lists withdrawal options from the locally stored withdraw data and tracks which cash toggle is
 * selected. On withdraw it checks points first, then the stored WeChat ID, before opening the
 * confirm panel with that option's mission ID. Point and option displays refresh on open and on
 * the point-update and withdraw-info events.
 */
using DG.Tweening;
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
public class CreditWithdrawPanel : AbstractPanel
{
    [SerializeField] private Text m_TxtTokens;
    [SerializeField] private Button m_BtnReport;
    [SerializeField] private Toggle[] m_ToggleCashes;
    [SerializeField] private CreditWithdrawItemBase[] m_WithdrawItems;

    [SerializeField] private ToggleGroup m_ToggleGroup;

    [SerializeField] private Button m_BtnBack;
    [SerializeField] private Button m_BtnWithdraw;

    [SerializeField] private Text m_TxtNotEnough;

    /// <summary>
    /// Enum ordinals double as indexes into lstItems, and values are parsed from the active
    /// toggle's name, so toggle names must match these members.
    /// </summary>
    public enum WithdrawToggleType
    {
        Toggle1,
        Toggle10,
        Toggle50,
        Toggle100,
    }

    private WithdrawToggleType m_CurType;
    private Color m_OriginWarningColor;
    protected override void OnUIInit()
    {
        m_BtnBack.onClick.AddListener(OnClickBack);
        m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
        m_BtnReport.onClick.AddListener(OnClickReport);

        m_BtnReport.gameObject.SetActive(false);

        foreach (Toggle toggle in m_ToggleCashes)
            toggle.onValueChanged.AddListener(OnTogglePick);
        m_OriginWarningColor = m_TxtNotEnough.color;
        // The warning starts fully transparent; a withdraw without enough points shows it again
        // and fades it out.
        m_TxtNotEnough.DOFade(0f, 0f);
    }

    protected override void OnPanelOpen(params object[] args)
    {
        RegisterEvent(CreditEventID.OnCreditPtUpdate, UpdateToken);
        RegisterEvent(CreditEventID.OnCreditWithdrawInfoFetched, UpdateItems);
        UpdateToken(0);
        UpdateItems(0);
    }

    private void UpdateToken(int key, params object[] args)
    {
        m_TxtTokens.text = string.Format("{0}", DataClassHandler<CreditLocalData>.data.strPt);
    }

    private void UpdateItems(int key, params object[] args)
    {
        for (int i = 0; i < m_WithdrawItems.Length; i++)
        {
            // Item slots beyond the fetched option count are hidden; for example, 4 slots with 3
            // options hide the last slot.
            if (i < DataClassHandler<CreditLocalData>.data.withdrawData.lstItems.Count)
            {
                m_WithdrawItems[i].gameObject.SetActive(true);
                m_WithdrawItems[i].UpdateItem(DataClassHandler<CreditLocalData>.data.withdrawData.lstItems[i]);
            }
            else
            {
                m_WithdrawItems[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnTogglePick(bool isOn)
    {
        if (isOn)
        {
            Toggle toggle = m_ToggleGroup.GetActive();
            m_CurType = toggle.name.GetStringEnum<WithdrawToggleType>();
        }
    }

    private void OnClickBack()
    {
        CloseSelfPanel();
    }

    private void OnClickWithdraw()
    {
        // m_CurType defaults to Toggle1, index 0, until a toggle is picked; an index past the
        // fetched options does nothing.
        int id = (int)m_CurType;
        if (id < DataClassHandler<CreditLocalData>.data.withdrawData.lstItems.Count)
        {
            if (DataClassHandler<CreditLocalData>.data.GetPts() < DataClassHandler<CreditLocalData>.data.withdrawData.lstItems[id].needPt)
            {
                // Killing the running fade and restoring the stored colour restarts the warning
                // from full visibility, then it fades over 1 second after 0.5 seconds.
                m_TxtNotEnough.DOKill();
                m_TxtNotEnough.color = m_OriginWarningColor;
                m_TxtNotEnough.DOFade(0f, 1f).SetDelay(0.5f);
            }
            else
            {
                if (string.IsNullOrEmpty(DataClassHandler<CreditLocalData>.data.wechatId))
                {
                    // With no stored WeChat ID the click starts a WeChat login, and this click
                    // does not go on to the confirm panel.
                    TSingleton<WeShareMgr>.S.Login(LoginType.Wechat);
                }
                else
                {
                    UIMgr.S.OpenTopPanel<CreditUI>(CreditUI.CreditWithdrawConfirmPanel, null, DataClassHandler<CreditLocalData>.data.withdrawData.lstItems[id].missionId);
                }
            }
        }
    }

    private void OnClickReport()
    {
        UIMgr.S.OpenTopPanel<CreditUI>(CreditUI.CreditPopRecordPanel, null);
    }

}
}
