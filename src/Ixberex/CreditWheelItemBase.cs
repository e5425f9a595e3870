/*
 * Labels one wheel segment: a positive amount shows the amount above the spin unit text, zero or
 * less shows the losing text, and the icon is hidden.
 */
using DG.Tweening;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
namespace Ixberex
{
    public class CreditWheelItemBase : MonoBehaviour
    {
        [SerializeField] private Text m_TxtDes;
        [SerializeField] private Image m_ImgIcon;

        public void UpdateItem(AbstractPanel panel, TDCreditWheel conf, int index)
        {
            m_TxtDes.text = conf.amount > 0 ? string.Format("{0}\n{1}", conf.amount, TDCreditLanguageTable.GetFormat("spin_unit")) : TDCreditLanguageTable.GetFormat("spin_losing"); ;
            m_ImgIcon.gameObject.SetActive(false);
        }
    }
}
