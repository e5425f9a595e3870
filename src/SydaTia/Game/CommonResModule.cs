/*
 * At component awake, registers the default button sound in the shared resource holder, then loads
 * the holder synchronously. The sound is looked up in the constant table with an empty fallback.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class CommonResModule : AbstractModule
	{
		protected override void OnComAwake ()
		{
            HolderCommondAudio();           
            TSingleton<ResHolder>.S.loader.LoadSync();
        }

        private void HolderCommondAudio()
        {
            TSingleton<ResHolder>.S.AddRes(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON,""));
        }
	}

}
