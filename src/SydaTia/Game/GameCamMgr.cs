/*
 * Singleton that owns the gameplay camera rig. At init it records the rig's starting pose and the
 * child camera's orthographic size. Each LateUpdate it can follow a single target on the ground
 * plane, and it also drives zoom tweens and camera shakes. OnSingletonInit must run before the
 * zoom, aspect and shake methods, because they use the camera, shaker and base size it caches.
 * Continuous shakes reuse one stored instance, while ShakeExtraOnce fires independent one-shots.
 */
using Ixberex;
using UnityEngine;
using DG.Tweening;
using EZCameraShake;
using FastMobilePostProcessing;

namespace SydaTia.Game
{
    public class GameCamMgr : TMonoSingleton<GameCamMgr>
    {
        [SerializeField]
        private Vector3 m_Offset = new Vector3(0, 0.5f, -2);
        [SerializeField]
        private float m_SmoothSpeed = 100.0f;

        [SerializeField]
        private Transform m_TrsCamTarget;

        [SerializeField]
        private FastMobileBloomDOF m_FastPostCamEff;

        [SerializeField]
        private Vector3 m_ShakeCamParams = new Vector3(2, 15f, 0.1f);

        private bool m_OpenFollow;

        float m_HeightRatio = 1;
        float m_WidthRatio = 1;
        Vector3 m_TopDistance = new Vector3(0, 0.687f, 0);
        Vector3 m_BottomDistance = new Vector3(0, 1.38f, 0);

        private Camera m_Cam;
        private CameraShaker m_Shaker;
        private CameraShakeInstance m_ShakeInstance;
        private Vector3 m_OriginPos;
        private Vector3 m_OriginRotate;
        private float m_BaseSize;

        public float ScreenHeight
        {
            get
            {
                return m_ScreenHeight;
            }
        }

        public float ScreenWidth
        {
            get
            {
                return m_ScreenWidth;
            }
        }

        public Camera gameplayCamera
        {
            get
            {
                return m_Cam;
            }
        }

        public Vector3 camPosition
        {
            get
            {
                return transform.position;
            }
            set
            {
                transform.position = value;
            }
        }


        private float m_ScreenHeight;
        private float m_ScreenWidth;



        public override void OnSingletonInit()
        {
            m_OriginPos = transform.position;
            m_OriginRotate = transform.eulerAngles;
            // Both the camera and the shaker are looked up on this object or its children.
            m_Cam = GetComponentInChildren<Camera>();
            m_Shaker = GetComponentInChildren<CameraShaker>();
            // The base size is captured only once. SmoothCam scales from it, so a later
            // CheckDeviceAspect does not move this baseline.
            m_BaseSize = m_Cam.orthographicSize;
            Log.i("InitCameraMgr");

            if(m_FastPostCamEff == null)
            {
                m_FastPostCamEff = GetComponentInChildren<FastMobileBloomDOF>();
            }
        }

        public void CheckDeviceAspect()
        {
            Log.e("hahaha");
            float orginRatio = 0.23834077f;
            //缩放，以最长边不变为基准
            gameplayCamera.orthographicSize = (float)Screen.height / Screen.width / orginRatio;
        }

        public void ResetCam()
        {
            transform.position = m_OriginPos;
            transform.eulerAngles = m_OriginRotate;
        }

        public void SetFollowState(bool state)
        {
            m_OpenFollow = state;
        }

        void LateUpdate()
        {
            if(m_TrsCamTarget != null && m_OpenFollow)
            {
                // The target's Y is dropped, so the camera tracks only its X and Z. Lerp clamps
                // its factor to 1, so at the default speed of 100 any frame longer than 0.01 s
                // snaps straight to the goal.
                transform.position = Vector3.Lerp(transform.position,
                    new Vector3(m_TrsCamTarget.position.x, 0f, m_TrsCamTarget.position.z) + m_Offset,
                    m_SmoothSpeed * Time.deltaTime);
            }
        }

        public void SetTargeter( Transform target )
        {
            m_TrsCamTarget = target;
        }

        protected void CleanCam()
        {
            // Lets the shaker discard the instance once it is inactive and drops the reference, so
            // the next StartShakeCam creates a new one.
            m_ShakeInstance.DeleteOnInactive = true;
            m_ShakeInstance = null;
        }

        /// <summary>
        /// Works the same as SetTargeter: it replaces the one followed target rather than adding a
        /// second.
        /// </summary>
        public void AddCamTarget( Transform trsTarget )
        {
            m_TrsCamTarget = trsTarget;
        }

        public void StartShakeCam( float magn = 0.1f, float rough = 5f, float fadeInTime = 0.2f )
        {
            if( null == m_ShakeInstance )
            {
                m_ShakeInstance = CameraShaker.Instance.StartShake ( magn, rough, fadeInTime );
                // The instance is kept alive after it fades out, so later calls can restart it
                // with new magnitude and roughness instead of creating another shake.
                m_ShakeInstance.DeleteOnInactive = false;
            }
            else
            {
                m_ShakeInstance.ScaleMagnitude = magn;
                m_ShakeInstance.ScaleRoughness = rough;
                m_ShakeInstance.StartFadeIn ( fadeInTime );
            }
        }

        public void StopShakeCam( float fadeOutTime = 0.2f )
        {
            if( null != m_ShakeInstance )
            {
                m_ShakeInstance.StartFadeOut ( fadeOutTime );
            }
        }

        public void SmoothCam( float sizeRate, float duration = 0.3f )
        {
            if( null != m_Cam )
            {
                // Example: with a base size of 5, a rate of 1.2 tweens the size to 6 over the
                // duration.
                m_Cam.DOOrthoSize( m_BaseSize * sizeRate , duration );
            }
        }

        public void ShakeExtraOnce( float magn = 0.1f, float rough = 5f, float fadeTime = 0.2f )
        {
            CameraShakeInstance camshakeInstance = CameraShaker.Instance.ShakeOnce( magn, rough, fadeTime, fadeTime );
            // One-shot shakes copy the shaker's default position and rotation influence.
            camshakeInstance.PositionInfluence = m_Shaker.DefaultPosInfluence;
            camshakeInstance.RotationInfluence = m_Shaker.DefaultRotInfluence;
        }
    }
}
