namespace Ixberex
{
    /// <summary>
    /// Application events that AppLoopMgr sends through TSingleton&lt;EventSystem&gt;, each with one bool
    /// (OnApplicationQuit with none).
    /// </summary>
    public enum EngineEventID
    {
        OnApplicationPauseChange = 1,
        OnApplicationFocusChange,
        OnApplicationQuit,
    }
}
