/*
 * Creates and caches button updaters by class name. GetUpdater looks the name up in a static map
 * shared by every caller; on a miss it builds an instance by reflection and stores the result.
 * UpgradeButton then calls UpdateButtonUI on that instance to redraw itself.
 */
using System.Collections.Generic;

using DoozyUI;

using UnityEngine;
using UnityEngine.UI;
using System;

using Ixberex;

namespace SydaTia.Game
{
    public class ButtonUpdater
    {
        protected static Dictionary<string, ButtonUpdater> m_UpdaterMap = new Dictionary<string, ButtonUpdater>();

        public static ButtonUpdater GetUpdater(string name)
        {
            ButtonUpdater updater = null;
            if (!m_UpdaterMap.TryGetValue(name, out updater))
            {
                updater = CreateButtonUpdater(name);
                // A failed creation is also cached as null, so later lookups of that name return
                // null without trying again.
                m_UpdaterMap.Add(name, updater);
            }
            return updater;
        }

        protected static ButtonUpdater CreateButtonUpdater(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }
            // Type.GetType needs the namespace-qualified name, for example
            // SydaTia.Game.ButtonUpdate_Normal, and an assembly-qualified name for types outside
            // the calling assembly and mscorlib.
            Type cls = Type.GetType(className);
            if (cls == null)
            {
                Log.e("Not Find ButtonUpdater Class:" + className);
                return null;
            }

            try
            {
                // The true argument allows a non-public parameterless constructor; a type that is
                // not a ButtonUpdater gives null through the as cast.
                return Activator.CreateInstance(cls, true) as ButtonUpdater;
            }
            catch (Exception ex)
            {
                Log.e(ex);
            }

            return null;
        }

        public virtual void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {

        }
    }
}
