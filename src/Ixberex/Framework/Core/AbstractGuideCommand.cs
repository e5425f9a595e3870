namespace Ixberex
{
    /// <summary>
    /// One step of a guide: SetParam, then Start, later Finish.
    /// </summary>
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
}
