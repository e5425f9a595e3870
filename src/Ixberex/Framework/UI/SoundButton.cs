using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Plays defaultClickSound through AudioMgr when the Button on its object is clicked.
    /// </summary>
    public class SoundButton : MonoBehaviour
    {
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
