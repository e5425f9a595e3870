using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Shown by the start while the game loads; GameplayMgr.InitGameplay closes it.
    /// </summary>
    public class LogoPanel : AbstractPanel
    {
    }
}
