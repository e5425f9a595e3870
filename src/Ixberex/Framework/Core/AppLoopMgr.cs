using System;

namespace Ixberex
{
    /// <summary>
    /// Frame hook for plain classes (onUpdate each Update) and the source of the engine events.
    /// </summary>
    public class AppLoopMgr : TMonoSingleton<AppLoopMgr>
    {
        public Action onUpdate;

        void Update()
        {
            if (onUpdate != null)
            {
                onUpdate();
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, pauseStatus);
        }

        void OnApplicationFocus(bool focusStatus)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationFocusChange, focusStatus);
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationQuit);
        }
    }
}
