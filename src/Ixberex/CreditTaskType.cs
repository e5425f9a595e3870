namespace Ixberex
{
    /// <summary>
    /// Daily task kinds. The names match the task table's handler column, which CreditTaskRecorder
    /// turns into the class name "Ixberex.CreditTaskHandler_" + name; each is also the event that
    /// moves that task.
    /// </summary>
    public enum CreditTaskType
    {
        CheckAdShow,
        CheckPlayTime,
    }
}
