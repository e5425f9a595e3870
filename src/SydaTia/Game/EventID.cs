namespace SydaTia.Game
{
    /// <summary>
    /// Game events sent through TSingleton&lt;EventSystem&gt;.
    /// </summary>
    public enum EventID
    {
        CheckVideoCount,
        OnCoinsAdd,
        FreeBuyPlane,
        UpdatePlaneBuyLevel,
        ForceUpdatePrice,
    }
}
