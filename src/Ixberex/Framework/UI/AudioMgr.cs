using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Sound on/off, kept in PlayerPrefs "Sound_State" (on by default). There is no audio device:
    /// a played sound is logged and remembered in lastSound.
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string SOUND_STATE_KEY = "Sound_State";

        private string m_LastSound;

        public string lastSound
        {
            get { return m_LastSound; }
        }

        public bool isSoundEnable
        {
            get { return PlayerPrefs.GetInt(SOUND_STATE_KEY, 1) == 1; }
            set { PlayerPrefs.SetInt(SOUND_STATE_KEY, value ? 1 : 0); }
        }

        public void PlaySound(string soundName)
        {
            if (!isSoundEnable || string.IsNullOrEmpty(soundName))
            {
                return;
            }
            m_LastSound = soundName;
            Log.i("Sound: " + soundName);
        }
    }
}
