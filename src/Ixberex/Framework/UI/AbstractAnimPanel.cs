/*
 * Adds a DOTween scale animation to panels. Opening kills running tweens and grows the panel from
 * 0.8 to full size in 0.2 s. HideSelfWithAnim shrinks it to zero, does not close it, and then
 * calls OnPanelHideComplete.
 */
using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    public abstract class AbstractAnimPanel : AbstractPanel
    {
        private const float ANIM_TIME = 0.2f;

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            transform.DOKill();
            transform.localScale = Vector3.one * 0.8f;
            transform.DOScale(Vector3.one, ANIM_TIME);
        }

        public void HideSelfWithAnim()
        {
            transform.DOKill();
            transform.DOScale(Vector3.zero, ANIM_TIME).OnComplete(OnPanelHideComplete);
        }

        protected virtual void OnPanelHideComplete()
        {
        }

        protected override void OnClose()
        {
            base.OnClose();
            transform.DOKill();
        }
    }
}
