namespace Ixberex
{
    /// <summary>
    /// A plain dark mask shown under pop-ups (opened through AbstractPanel.OpenDependPanel).
    /// </summary>
    public class MaskPanel : AbstractPanel
    {
    }
}
