namespace Ixberex
{
    /// <summary>
    /// Panels of the framework itself, registered by the game's UIDataModule.
    /// </summary>
    public enum EngineUI
    {
        FloatMessagePanel,
        MsgBoxPanel,
        HighlightMaskPanel,
        GuideHandPanel,
        MaskPanel,
        ColorFadeTransition,
        RatePanel,
    }

    /// <summary>
    /// Panels of the SDK services, registered by the game's UIDataModule.
    /// </summary>
    public enum SDKUI
    {
        AdDisplayer,
        OfficialVersionAdPanel,
    }

    /// <summary>
    /// What happens to the top panel while a guide step runs: nothing, or it takes no input.
    /// </summary>
    public enum PanelHideMask
    {
        None,
        UnInteractive,
    }
}
