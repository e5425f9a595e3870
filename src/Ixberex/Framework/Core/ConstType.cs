namespace Ixberex
{
    /// <summary>
    /// Keys of the "const" table (the Id column holds these names).
    /// </summary>
    public enum ConstType
    {
        SOUND_DEFAULT_BUTTON,
    }
}
