namespace Ixberex
{
    /// <summary>
    /// Dirty flag shared by one saved data tree; DataClassHandler saves when it is set.
    /// </summary>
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
