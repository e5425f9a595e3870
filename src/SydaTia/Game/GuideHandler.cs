/*
 * Shows and hides a tutorial hand with a point and a line. Awake hides all three. Show records the
 * hand's start position, plays its frame animation and loops a one-second move to local Y -200
 * indefinitely. Hide kills that tween and restores the recorded position, so Show has to run first
 * or the hand returns to the zero vector.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GuideHandler : WorldUIBindPos
    {
        [SerializeField]
        private ImageFrameAnim m_Hand;

        [SerializeField]
        private Image m_HandImg;
        [SerializeField]
        private Image m_Point;
        [SerializeField]
        private Image m_Line;

        private Vector3 m_InitPos;

        private void Awake()
        {
            m_Hand.gameObject.SetActive(false);
            m_Point.gameObject.SetActive(false);
            m_Line.gameObject.SetActive(false);
        }

        public void Show()
        {
            m_Hand.gameObject.SetActive(true);
            // This is captured before the tween starts, so Hide can put the hand back where it
            // began.
            m_InitPos = m_Hand.transform.localPosition;
            m_Hand.Play(false);

            m_Point.gameObject.SetActive(true);
            m_Line.gameObject.SetActive(true);

            m_Hand.transform.DOLocalMoveY(-200, 1.0f).SetLoops(-1);
        }

        public void Hide()
        {
            // The loop is infinite, so without this kill the tween would keep moving a hidden
            // hand.
            m_Hand.transform.DOKill();
            m_Hand.transform.localPosition = m_InitPos;

            m_Hand.gameObject.SetActive(false);
            m_Point.gameObject.SetActive(false);
            m_Line.gameObject.SetActive(false);
        }

        private void OnHandClick(bool rev)
        {
        }
    }
}
