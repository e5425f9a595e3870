/*
 * Plays pooled particle effects as a MonoBehaviour singleton. Each Play method allocates a named
 * object from GameObjectPoolMgr, returns early if the pool gives nothing, adds a ParticleCtrller
 * if the object lacks one, and then parents and places it. The methods differ in parent, position
 * offset, scale and callback handling. PlayGetBigCoinsEffect also tweens scale and position with
 * DOTween and runs a callback when the move ends, and PlayUiEffect binds the effect to a DoozyUI
 * element. InitEffectControl stores the ResLoader.
 */
using UnityEngine;
using Ixberex;
using System;
using DG.Tweening;
using DoozyUI;

namespace SydaTia.Game
{
    public class EffectControl : TMonoSingleton<EffectControl>
    {
        ResLoader m_Loader;

        [SerializeField] private LineRenderer m_LineDirection;
        [SerializeField] private LineRenderer m_LineRetry;
        [SerializeField] private LineRenderer m_LineGuide;

        public void InitEffectControl(ResLoader loader)
        {
            Log.i("InitEffectControl.");
            m_Loader = loader;
            Init();
        }

        void Init()
        {
        }

        /// <summary>
        /// Clear removes particles left from an earlier use before the system is reparented under
        /// this controller, moved and played. The object must have a ParticleSystem on its root, or
        /// particle is null.
        /// </summary>
        void PlayParticleSystem(GameObject p, Vector3 position)
        {
            ParticleSystem particle = p.GetComponent<ParticleSystem>();
            particle.Clear();
            particle.transform.SetParent(transform);
            particle.transform.position = position;
            particle.Play();
        }

        /// <summary>
        /// Returns -1 for a looping system and 0 when emission is off. Otherwise it returns start
        /// delay plus start lifetime, or start delay plus the larger of duration and start lifetime
        /// when rate over distance is positive. Example: delay 0.2, duration 1 and lifetime 3 give
        /// 3.2.
        /// </summary>
        float ParticleSystemLength(ParticleSystem ps)
        {
            float length = 0f;
            if (ps.emission.enabled)
            {
                if (ps.main.loop)
                {
                    return -1f;
                }
                else
                {
                    float dur = 0;
                    if (ps.emission.rateOverDistanceMultiplier > 0)
                    {
                        dur = ps.main.startDelayMultiplier + Mathf.Max(ps.main.duration, ps.main.startLifetimeMultiplier);
                    }
                    else
                    {
                        dur = ps.main.startDelayMultiplier + ps.main.startLifetimeMultiplier;
                    }
                    if (dur > length)
                    {
                        length = dur;
                    }
                }
            }
            return length;
        }

        public void PlayEff(Vector3 pos, string name)
        {
            // A null from the pool means the named effect could not be allocated, so nothing
            // plays.
            GameObject go = GameObjectPoolMgr.S.Allocate(name);
            if (go == null)
            {
                return;
            }

            go.AddMissingComponent<ParticleCtrller>();
            // This one goes under GameplayMgr's effect root, while the other world-space effects
            // go under this controller.
            go.transform.SetParent(GameplayMgr.S.trsRootEffect);
            go.transform.position = pos;
        }

        // 显示钻石动画
        public void PlayGetBigCoinsEffect(Transform trs, Vector3 src, Vector3 des, Action callback = null, float duration = 0.5f)
        {
            var effect = GameObjectPoolMgr.S.Allocate("Eff_DiamondBigGet");

            if (effect == null)
            {
                // The callback still runs when no effect is available, so callers that wait for it
                // still get it.
                if (callback != null)
                    callback();
                return;
            }
            // SetMaxTimeUseless is paired with ResetMaxTimeUseful, which runs only when the move
            // completes, after the callback.
            effect.AddMissingComponent<ParticleCtrller>().SetMaxTimeUseless();
            effect.transform.SetParent(trs.parent);
            // src is set as a world position, but des is reached by a local move in trs.parent's
            // space.
            effect.transform.position = src;
            effect.transform.localScale = Vector3.one;
            // Both tweens wait 0.5 s before they start. With the default duration the effect
            // shrinks from scale 1 to 0.5 and arrives 1 s after the call.
            effect.transform.DOScale(Vector3.one * 0.5f, duration).SetDelay(0.5f);
            effect.transform.DOLocalMove(des, duration).SetDelay(0.5f).OnComplete(() =>
            {
                if (callback != null)
                    callback();
                effect.GetComponent<ParticleCtrller>().ResetMaxTimeUseful();
            });
        }

        public void PlayHitEffect(Vector3 pos)
        {
            GameObject go = GameObjectPoolMgr.S.Allocate("p_Correct");
            if (go == null)
            {
                return;
            }
            go.AddMissingComponent<ParticleCtrller>();
            go.transform.SetParent(transform);
            go.transform.position = pos;
            go.transform.localScale = Vector3.one;
        }

        public void PlayWordEffect(string word, Vector3 pos)
        {
            GameObject go = GameObjectPoolMgr.S.Allocate("p_eff_" + word);
            if (go == null)
            {
                return;
            }

            go.AddMissingComponent<ParticleCtrller>();
            go.transform.SetParent(transform);
            // Example: pos (0,0,0) puts the effect at (0,2,-1.5), because Vector3.back points
            // along negative z.
            go.transform.position = pos + Vector3.up * 2f + Vector3.back * 1.5f;
            go.transform.localScale = Vector3.one;
        }

        public ParticleCtrller PlayBingoEffect(Vector3 pos, string name = "p_boom", Action callback = null)
        {
            GameObject go = GameObjectPoolMgr.S.Allocate(name);
            if (go == null)
            {
                return null;
            }

            // The callback is assigned as overCallback even when it is null, which overwrites any
            // callback left from an earlier use of the pooled object.
            go.AddMissingComponent<ParticleCtrller>().overCallback = callback;
            go.transform.SetParent(transform);
            go.transform.position = pos;
            go.transform.localScale = Vector3.one;

            // Returns the controller so that the caller can keep working with the running effect.
            return go.GetComponent<ParticleCtrller>();
        }

        public void PlaySplashEffect(Vector3 pos, string name)
        {
            GameObject go = GameObjectPoolMgr.S.Allocate(name);
            if (go == null)
            {
                return;
            }
            go.AddMissingComponent<ParticleCtrller>();
            go.transform.SetParent(transform);
            // Only x is taken from pos: y is fixed at -7 and z at 0.
            go.transform.position = new Vector3(pos.x, -7.0f, 0);
        }

        /// <summary>
        /// Moves the effect to the UI layer and centres it on parent, scaled by scale (default 50).
        /// It then ties it to a DoozyUI UIElement through UIEffect, with sorting layer "UI" and
        /// order 50.
        /// </summary>
        public void PlayUiEffect(string name, Transform parent, UIElement element, float scale = 50)
        {
            var go = GameObjectPoolMgr.S.Allocate(name);
            if (go == null)
            {
                return;
            }
            go.SetAllLayer(LayerDefine.LAYER_UI);
            go.AddMissingComponent<ParticleCtrller>();
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one * scale;
            var uie = go.AddMissingComponent<UIEffect>();
            uie.targetUIElement = element;
            uie.RegisterToUIManager();
            uie.useCustomOrderInLayer = true;
            uie.useCustomSortingLayerName = true;
            uie.customSortingLayerName = "UI";
            uie.customOrderInLayer = 50;
            // Unlike the other effects, this one is started here by calling Play, so its root must
            // carry a ParticleSystem.
            go.GetComponent<ParticleSystem>().Play();
        }
    }
}
