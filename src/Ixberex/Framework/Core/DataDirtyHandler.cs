namespace Ixberex
{
    /// <summary>
    /// A piece of saved data that marks its recorder dirty when it changes. Only public fields are
    /// saved, so the recorder (protected) never is.
    /// </summary>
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
            if (m_Recorder != null)
            {
                m_Recorder.SetDirty();
            }
        }
    }
}
