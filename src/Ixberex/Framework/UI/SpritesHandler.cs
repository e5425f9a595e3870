namespace Ixberex
{
    /// <summary>
    /// Holder of the game's sprites; no sprite art here, so it holds nothing.
    /// </summary>
    public class SpritesHandler
    {
    }
}
