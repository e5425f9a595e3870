/*
 * Guide command whose parameter, start and finish overrides are all empty, so it adds no behavior
 * of its own.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class FasterBoxCommand : AbstractGuideCommand
    {
        public override void SetParam(object[] pv)
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnFinish(bool forceClean)
        {
        }
    }
}
