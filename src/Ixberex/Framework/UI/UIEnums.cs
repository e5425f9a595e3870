/*
 * Panel id enums and the top-layer hide mode; since ids are boxed keys, equal values of different
 * enum types stay distinct.
 */
namespace Ixberex
{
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

    public enum SDKUI
    {
        AdDisplayer,
        OfficialVersionAdPanel,
    }

    public enum PanelHideMask
    {
        None,
        UnInteractive,
    }
}
