/*
 * Base for saved data classes. DataClassHandler calls the InitWithEmptyData and OnDataLoadFinish
 * hooks, and subclasses mark changes with SetDataDirty, which flips the DataDirtyRecorder that
 * Save checks and clears.
 */
namespace Ixberex
{
    public abstract class IDataClass : DataDirtyHandler
    {
        public abstract void InitWithEmptyData();

        public abstract void OnDataLoadFinish();
    }

    // Saved data that marks its recorder dirty; the recorder is not public, so it is never saved.
    public class DataDirtyHandler
    {
        protected DataDirtyRecorder m_Recorder;

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public DataDirtyRecorder GetDirtyRecorder()
        {
            return m_Recorder;
        }

        public void SetDataDirty()
        {
            // Without a recorder the call does nothing, so changes made before Load attaches one
            // are not recorded.
            if (m_Recorder != null)
            {
                m_Recorder.SetDirty();
            }
        }
    }

    public class DataDirtyRecorder
    {
        private bool m_IsDirty = false;

        public bool isDirty
        {
            get { return m_IsDirty; }
        }

        public void SetDirty()
        {
            m_IsDirty = true;
        }

        public void ClearDirty()
        {
            m_IsDirty = false;
        }
    }
}
