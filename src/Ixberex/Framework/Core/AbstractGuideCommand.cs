/*
 * Template for guide steps: Start and Finish call the subclass's OnStart and OnFinish, and
 * SetParam takes the step's parameters as an object array.
 */
using UnityEngine;

namespace Ixberex
{
    public abstract class AbstractGuideCommand
    {
        public abstract void SetParam(object[] param);

        public void Start()
        {
            OnStart();
        }

        public void Finish(bool forceClean = false)
        {
            OnFinish(forceClean);
        }

        protected abstract void OnStart();

        protected abstract void OnFinish(bool forceClean);
    }

    public interface IUINodeFinder
    {
        Transform FindNode(bool search);
    }
}
