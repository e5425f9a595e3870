/*
 * Plays a flipbook on a UI Image by stepping through a serialized sprite array every m_FrameTime
 * seconds of scaled time. Play restarts from the first frame and either loops or, when playOnce is
 * set, stops on the last frame. Update advances the frame and ShowFrame puts it on the Image. If
 * no Image is assigned, ShowFrame uses one found on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class ImageFrameAnim : MonoBehaviour
    {
        [SerializeField]
        private Image m_Image;

        [SerializeField]
        private Sprite[] m_Sprites;

        [SerializeField]
        private float m_FrameTime = 0.1f;

        private bool m_IsPlaying = false;
        private bool m_PlayOnce = false;
        private int m_FrameIndex = 0;
        private float m_FrameTimer = 0f;

        public void Play(bool playOnce)
        {
            m_PlayOnce = playOnce;
            m_IsPlaying = true;
            m_FrameIndex = 0;
            m_FrameTimer = 0f;
            ShowFrame();
        }

        private void Update()
        {
            if (!m_IsPlaying || m_Sprites == null || m_Sprites.Length == 0 || m_FrameTime <= 0f)
            {
                return;
            }

            m_FrameTimer += Time.deltaTime;
            // Catches up after a long frame: with m_FrameTime 0.1, a 0.25 s frame advances two
            // frames and carries 0.05 s over.
            while (m_IsPlaying && m_FrameTimer >= m_FrameTime)
            {
                m_FrameTimer -= m_FrameTime;
                if (m_FrameIndex + 1 < m_Sprites.Length)
                {
                    m_FrameIndex++;
                }
                else if (m_PlayOnce)
                {
                    m_IsPlaying = false;
                }
                else
                {
                    m_FrameIndex = 0;
                }
            }
            ShowFrame();
        }

        private void ShowFrame()
        {
            if (m_Sprites == null || m_Sprites.Length == 0)
            {
                return;
            }
            if (m_Image == null)
            {
                m_Image = GetComponent<Image>();
            }
            if (m_Image != null)
            {
                m_Image.sprite = m_Sprites[m_FrameIndex];
            }
        }
    }
}
