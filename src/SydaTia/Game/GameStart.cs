using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The start: put on the root object, it shows the logo and adds the modules; on the next frame it
    /// parses every table and starts the gameplay and the credit module (with the game's share text), in that order.
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        int m_Frames = 0;

        void Start()
        {
            UIDataModule.RegisterStaticPanel();
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.LogoPanel);

            gameObject.AddComponent<UIDataModule>();
            gameObject.AddComponent<CommonResModule>();
        }

        void Update()
        {
            // The logo stays up for the first frame; the boot runs once, on the second.
            if (++m_Frames != 2)
                return;

            TableModule.LoadTables(TMonoSingleton<CreditMgr>.S.CombineMetaData(new TDTableMetaData[]
            {
                TDLanguageTable.metaData,
                TDConstTable.metaData,
                TDUpgradeItemTable.metaData,
                TDPlayerGradeTable.metaData,
                TDUnlockLevelTable.metaData,
                TDFreeUpgradeTable.metaData,
            }));
            TMonoSingleton<CreditMgr>.S.OnTableLoaded();

            TMonoSingleton<GameplayMgr>.S.InitGameplay();

            TMonoSingleton<CreditMgr>.S.Init();
            TMonoSingleton<CreditMgr>.S.SetShareSlogan(GameExtensions.SHARE_TITLE, GameExtensions.SHARE_DESC, GameExtensions.SHARE_URL);
            TMonoSingleton<CreditMgr>.S.ShowEntryUI();
        }
    }
}
