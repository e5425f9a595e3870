namespace Ixberex
{
    /// <summary>
    /// Root of a save file handled by DataClassHandler.
    /// </summary>
    public abstract class IDataClass : DataDirtyHandler
    {
        /// <summary>
        /// Fills a fresh save (no file, or a file that cannot be read).
        /// </summary>
        public abstract void InitWithEmptyData();

        /// <summary>
        /// Runs after every load, fresh or from the file.
        /// </summary>
        public abstract void OnDataLoadFinish();
    }
}
