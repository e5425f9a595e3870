/*
 * Singleton MonoBehaviour that relays Unity's per-frame Update to the onUpdate delegate, and turns
 * application pause, focus and quit callbacks into EngineEventID events on the EventSystem bus.
 */
using System;

namespace Ixberex
{
    public enum EngineEventID
    {
        OnApplicationPauseChange = 1,
        OnApplicationFocusChange,
        OnApplicationQuit,
    }

    public class AppLoopMgr : TMonoSingleton<AppLoopMgr>
    {
        public Action onUpdate;

        void Update()
        {
            // onUpdate stays null until something subscribes, so it is checked every frame before
            // the call.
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
