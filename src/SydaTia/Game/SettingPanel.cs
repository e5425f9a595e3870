/*
 * Settings panel with close, sound, vibration and privacy controls. Close starts the hide
 * animation, and only when that completes does the panel close itself. Each toggle writes its
 * state to AudioMgr or to the Buzz_State preference and reads it back. Opening the panel syncs
 * both toggles from the stored values.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;
using DG.Tweening;

namespace SydaTia.Game
{
    public class SettingPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Toggle m_TogSound;

        [SerializeField]
        private Toggle m_TogShake;

        [SerializeField]
        private Button m_BtnPrivacy;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(HideSelfWithAnim);
            m_TogSound.onValueChanged.AddListener(SoundValueChange);
            m_TogShake.onValueChanged.AddListener(ShakeValueChange);
            m_BtnPrivacy.onClick.AddListener(() =>
            {
                Application.OpenURL("https://privacy.example/2019/03/privacy-policy.html");
            });
        }

        private void SoundValueChange(bool isOn)
        {
            AudioMgr.S.isSoundEnable = isOn; 
            // Reading the value back makes the toggle show what AudioMgr kept. Setting isOn again
            // fires the listener only if the value changed.
            m_TogSound.isOn = AudioMgr.S.isSoundEnable;
        }

        private void ShakeValueChange(bool isOn)
        {
            PlayerPrefs.SetInt("Buzz_State", isOn ? 1 : 0);
            // A missing Buzz_State key defaults to 1, meaning vibration is on.
            m_TogShake.isOn = PlayerPrefs.GetInt("Buzz_State", 1) == 1;
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_TogSound.isOn = AudioMgr.S.isSoundEnable;
            m_TogShake.isOn = PlayerPrefs.GetInt("Buzz_State", 1) == 1;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
    }
}
