namespace SydaTia.Game
{
    /// <summary>
    /// Panel ids of the game, registered by UIDataModule. Values start at 1000 so they never equal
    /// an engine or credit panel id.
    /// </summary>
    public enum UIID
    {
        LogoPanel = 1000,
        GuideWordsPanel,
        WorldUIPanel,
        LoadingPanel,
        GamingPanel,
        MainPanel,
        MyInfoPanel,
        RulePanel,
        OfflinePanel,
        DeletePanel,
        SettingPanel,
        AutoMergePanel,
        ShopPanel,
        PrivacyPanel,
    }
}
