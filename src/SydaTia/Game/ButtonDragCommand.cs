/*
 * Guide step that, once its target UI node is found, makes the top panel non-interactive and
 * forwards the player's left mouse press, hold and release to that node as begin-drag, drag and
 * end-drag events, wherever the pointer is. SetParam must supply the finder before OnStart runs.
 * Update is hooked into the app loop only when the node exists. OnFinish restores the panel mask
 * and unhooks Update.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ButtonDragCommand : AbstractGuideCommand
    {
        private IUINodeFinder m_Finder;
        private Transform m_TargetButton;
        /// <summary>
        /// True from a left-button press until its release; while true, Update sends a drag event
        /// every frame.
        /// </summary>
        private bool m_HasDown = false;

        public override void SetParam(object[] param)
        {
            m_Finder = param[0] as IUINodeFinder;
        }

        protected override void OnStart()
        {
            // If no node is found, the command changes neither the panel mask nor the update hook.
            m_TargetButton = m_Finder.FindNode(false);
            if (m_TargetButton == null)
            {
                return;
            }

            TMonoSingleton<UIMgr>.S.topPanelHideMask = PanelHideMask.UnInteractive;
            TMonoSingleton<AppLoopMgr>.S.onUpdate += Update;
        }

        protected override void OnFinish(bool forceClean)
        {
            TMonoSingleton<UIMgr>.S.topPanelHideMask = PanelHideMask.None;
            TMonoSingleton<AppLoopMgr>.S.onUpdate -= Update;
        }

        void OnClickUpOnTarget()
        {
            ExecuteEvents.Execute<IEndDragHandler>(m_TargetButton.gameObject,new PointerEventData(UnityEngine.EventSystems.EventSystem.current),ExecuteEvents.endDragHandler);
        }

        void OnClickDownOnTarget()
        {
            ExecuteEvents.Execute<IBeginDragHandler>(m_TargetButton.gameObject,new PointerEventData(UnityEngine.EventSystems.EventSystem.current),ExecuteEvents.beginDragHandler);
        }

        void OnDragOnTarget()
        {
            ExecuteEvents.Execute<IDragHandler>(m_TargetButton.gameObject,new PointerEventData(UnityEngine.EventSystems.EventSystem.current),ExecuteEvents.dragHandler);
        }


        void Update()
        {
            // If the target has been destroyed since OnStart, Update unhooks itself so later
            // frames stop calling in.
            if (m_TargetButton == null)
            {
                TMonoSingleton<AppLoopMgr>.S.onUpdate -= Update;
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {

                m_HasDown = true;
                OnClickDownOnTarget();
            }

            // This also runs in the frame of the press, so a press sends begin-drag followed at
            // once by a first drag event.
            if (m_HasDown)
            {
                OnDragOnTarget();
            }

            if (!m_HasDown) return;

            if (Input.GetMouseButtonUp(0))
            {
                // The flag is cleared before end-drag is sent, so drag events stop from the next
                // frame. A press and release in one frame send begin, drag and end together.
                m_HasDown = false;
                CheckIsTouchInTarget();

                OnClickUpOnTarget();
            }
        }


        /// <summary>
        /// Shared by every instance of the command; the raycast fills it, and it is emptied again
        /// when hits were found.
        /// </summary>
        static List<RaycastResult> m_Result = new List<RaycastResult>();
        bool CheckIsTouchInTarget()
        {

            PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            eventData.position = Input.mousePosition;
            var graphic = m_TargetButton.GetComponentInParent<GraphicRaycaster>();
            if (graphic == null)
                return false;
            graphic.Raycast(eventData, m_Result);

            if (m_Result.Count == 0)
            {

                return false;
            }


            m_Result.Clear();
            return false;
        }

        // 检查是否碰到 白名单里的物体
        bool IsHitWhiteObject(List<UnityEngine.EventSystems.RaycastResult> result)
        {
            if (result == null || result.Count == 0)
                return false;

            // 从下往上判断
            for (int i = result.Count - 1; i >= 0; i--)
            {
                GameObject obj = result[i].gameObject;
                if (obj != null)
                {
                    if (IsHitWhiteObject(obj.transform))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The transform counts as a hit when it is the target itself or any descendant, because
        /// IsChildOf is true in both cases.
        /// </summary>
        bool IsHitWhiteObject(Transform tr)
        {
            if (tr.IsChildOf(m_TargetButton.transform))
            {
                return true;
            }

            return false;
        }

    }
}
