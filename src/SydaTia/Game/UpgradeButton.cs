/*
 * UI button bound to one UpgradeHandler. SetHandler re-subscribes the coin, buy-level and free-buy
 * events and the click listener, moves the price-change subscription to the new handler, and takes
 * the ButtonUpdater named in the handler's table row, which then redraws the button. A click asks
 * the handler to process the purchase and reports a failure through actionClickSuccess. Coin and
 * level events redraw the button.
 */
using System;
using DG.Tweening;
using DoozyUI;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UpgradeButton : MonoBehaviour
    {
        public Action actionUpdateUI;
        public Action<FailClickState> actionClickSuccess;
        public Button btnAction;
        public Toggle togCostCoin;
        public Toggle togAd;
        public Toggle togCostDiamond;
        public Toggle togLock; 
        public Text m_TxtPrice;
        public Image m_ImgIcon;
        public Text m_TxtDiamond;
        ButtonState buttonState;
        public ButtonState ButtonState
        {
            get { return buttonState; }
            set { buttonState = value; }
        }
        UpgradeHandler m_Handler;
        ButtonUpdater m_BtnUpdater;
        int m_Id;
        //设置自身的Handler  
        public void SetHandler(UpgradeHandler handler, int id)
        {
            // Unregistering first keeps repeated SetHandler calls from adding the same listeners
            // twice.
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.FreeBuyPlane, FreeBuyPlane);
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.OnCoinsAdd, OnCoinsAdd);
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.UpdatePlaneBuyLevel, UpdatePlaneBuyLevel);
            btnAction.onClick.RemoveAllListeners();

            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnCoinsAdd, OnCoinsAdd);
            TSingleton<EventSystem>.S.Register<EventID>(EventID.UpdatePlaneBuyLevel, UpdatePlaneBuyLevel);
            TSingleton<EventSystem>.S.Register<EventID>(EventID.FreeBuyPlane, FreeBuyPlane);
            btnAction.onClick.AddListener(ClickBtnUpgrade);

            // Detaching from the previous handler stops its price changes from redrawing this
            // button.
            if (m_Handler != null)
            {
                m_Handler.On_ActionUpdatePrice -= OnUpdatePrice;
            }

            m_Id = id;
            m_Handler = handler;
            m_Handler.On_ActionUpdatePrice += OnUpdatePrice;
            // The updater comes from a cache shared by all buttons, so buttons with the same class
            // name share one instance; it is null when that class cannot be created.
            m_BtnUpdater = ButtonUpdater.GetUpdater(handler.data.GetData().buttonUpdater);

            buttonState = GetButtonState();

            // The event key is passed as 0 because the method has the event-handler signature.
            FreeBuyPlane(0);
            UpdateUI();
        }

        void ClickBtnUpgrade()
        {
            FailClickState state = m_Handler.ProcessClickAction(buttonState);

            // actionClickSuccess is invoked only when the handler returns a failure state, and it
            // receives that state.
            if (state != FailClickState.None)
            {
                if (actionClickSuccess != null)
                    actionClickSuccess(state);
            }
        }

        void OnUpdatePrice()
        {
            UpdateUI();
        }

        public void UpdateUI()
        {
            // m_BtnUpdater is set by SetHandler, so this must not run before it.
            m_BtnUpdater.UpdateButtonUI(this, m_Handler);

            if (actionUpdateUI != null)
                actionUpdateUI();
        }

        void OnCoinsAdd(int key, params object[] para)
        {
            UpdateUI();
        }

        void UpdatePlaneBuyLevel(int key, params object[] para)
        {
            // A buy-level change recomputes the button state before the redraw.
            buttonState = GetButtonState();
            UpdateUI();
        }

        void FreeBuyPlane(int key, params object[] para)
        {
            if (togAd == null)
                return;
        }

        ButtonState GetButtonState()
        {
            // Always CostCoin, the only state that ProcessClickAction charges for.
            return ButtonState.CostCoin;
        }
    }
}
