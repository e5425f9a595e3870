namespace Ixberex
{
    /// <summary>
    /// Events of the credit module, sent and listened to through TSingleton&lt;EventSystem&gt;.
    /// </summary>
    public enum CreditEventID
    {
        OnCreditPtUpdate,
        OnCreditUserInfoFetched,
        OnCreditAchievementTrigger,
        OnCreditAchievementReached,
        OnCreditAchievementChecked,
        OnCreditTaskChecked,
        OnCreditDoSign,
        OnCreditMissionVerified,
        OnCreditMissionCompletionQueried,
        OnCreditWithdrawInfoFetched,
        OnCreditWithdrawProgressed,
    }
}
