/*
 * Shows one withdrawal option: the cash amount with its unit in both the normal and active text
 * pairs, and the points needed with the points unit.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
public class CreditWithdrawItemBase : MonoBehaviour
{
    [SerializeField] private Text m_TxtCash;
    [SerializeField] private Text m_TxtCashUnit;

    [SerializeField] private Text m_TxtCashActive;
    [SerializeField] private Text m_TxtCashUnitActive;

    [SerializeField] private Text m_TxtPt;

    public void UpdateItem(CreditWithdrawItemData data)
    {
        m_TxtCash.text = data.cash.ToString();
        m_TxtCashUnit.text = TDCreditLanguageTable.GetFormat("cash_unit");

        // The active pair is given exactly the same text as the normal pair.
        m_TxtCashActive.text = data.cash.ToString();
        m_TxtCashUnitActive.text = TDCreditLanguageTable.GetFormat("cash_unit");
        m_TxtPt.text = string.Format("{0} {1}", data.needPt, TDCreditLanguageTable.GetFormat("points_unit"));
    }

}
}
