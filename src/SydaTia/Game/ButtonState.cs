namespace SydaTia.Game
{
    /// <summary>
    /// How an upgrade button pays; coins are the only way.
    /// </summary>
    public enum ButtonState
    {
        CostCoin,
    }
}
