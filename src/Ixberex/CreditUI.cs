namespace Ixberex
{
    /// <summary>
    /// Panel ids of the credit module, registered by CreditMgr.RegisterCreditsPanel_*. Values start
    /// at 3000 so they never equal a game or engine panel id.
    /// </summary>
    public enum CreditUI
    {
        CreditServerConnectPanel = 3000,
        CreditTopEntryPanel,
        CreditExchangePanel,
        CreditMainPanel,
        CreditPopPrizePanel,
        CreditCommonPopPanel,
        CreditPopRecordPanel,
        CreditWheelPanel,
        CreditJackpotPanel,
        CreditJackpotPopPanel,
        CreditJackpotRulePanel,
        CreditWithdrawPanel,
        CreditWithdrawConfirmPanel,
        CreditAchievementPanel,
    }
}
