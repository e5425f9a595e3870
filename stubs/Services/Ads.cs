// Stands in for the ads SDK (AdsMgr, AdDisplayer); not rebuilt: an ad "plays" at once and reports back next frame.
using System;
using UnityEngine;

namespace Ixberex
{
    public class AdsMgr : TSingleton<AdsMgr>
    {
        // False makes every ad unavailable.
        public bool adReady = true;

        public AdInterface GetAdInterface(string name)
        {
            return new AdInterface();
        }
    }

    public class AdInterface
    {
        public bool isAdReady
        {
            get { return AdsMgr.S.adReady; }
        }
    }

    // Show prints "[Ad] show placement tag" and on the next frame calls back (true, true, false, placement),
    // or (false, false, false, placement) when AdsMgr.S.adReady is false.
    public class AdDisplayer
    {
        private string m_PlacementID;
        private Action<bool, bool, bool, string> m_Callback;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        public AdDisplayer SetForceShow(bool forceShow)
        {
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public void Show(string tag)
        {
            bool ready = AdsMgr.S.adReady;
            Console.WriteLine(ready ? "[Ad] show " + m_PlacementID + " " + tag : "[Ad] not ready " + m_PlacementID + " " + tag);
            string placement = m_PlacementID;
            Action<bool, bool, bool, string> callback = m_Callback;
            if (callback != null)
            {
                EngineLoop.Post(() => callback(ready, ready, false, placement));
            }
        }
    }
}
