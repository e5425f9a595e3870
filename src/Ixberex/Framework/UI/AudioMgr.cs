/*
 * Stores a sound on/off switch in PlayerPrefs under Sound_State, defaulting to on. SoundButton
 * components request a click sound through AudioMgr.PlaySound, which passes the name to Log.i only
 * when sound is on and the name is not empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string SOUND_STATE_KEY = "Sound_State";

        public bool isSoundEnable
        {
            get { return PlayerPrefs.GetInt(SOUND_STATE_KEY, 1) == 1; }
            set { PlayerPrefs.SetInt(SOUND_STATE_KEY, value ? 1 : 0); }
        }

        public void PlaySound(string soundName)
        {
            if (isSoundEnable && !string.IsNullOrEmpty(soundName))
            {
                Log.i("Sound: " + soundName);
            }
        }
    }

    public class SoundButton : MonoBehaviour
    {
        /// <summary>
        /// Empty by default, and then clicks request no sound.
        /// </summary>
        public static string defaultClickSound = "";

        private void Awake()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(OnClick);
            }
        }

        private void OnClick()
        {
            if (!string.IsNullOrEmpty(defaultClickSound))
            {
                TMonoSingleton<AudioMgr>.S.PlaySound(defaultClickSound);
            }
        }
    }
}
