namespace SydaTia.Game
{
    /// <summary>
    /// Result of an upgrade button click. The names are also language keys for the message shown.
    /// </summary>
    public enum FailClickState
    {
        None,
        NotEnoughMoney,
        NotEnoughGrid,
    }
}
