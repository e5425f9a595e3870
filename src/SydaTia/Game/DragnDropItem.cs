using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// A piece on the merge board; itemId is its level. Dropped on an empty slot it moves there, on
    /// a piece of the same level the two merge into one a level up, on another piece the two swap;
    /// dropped anywhere else it goes back.
    /// </summary>
    public class DragnDropItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public int itemId;

        [SerializeField]
        private Text m_TxtLevel;

        private DragnDropSlot m_Slot;

        public void SetSlot(DragnDropSlot slot)
        {
            m_Slot = slot;
        }

        public void SetLevel(int lvlId)
        {
            itemId = lvlId;
            if (m_TxtLevel != null)
            {
                m_TxtLevel.text = "Lv" + lvlId;
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
            transform.position = new Vector3(eventData.position.x, eventData.position.y, transform.position.z);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            DragnDropSlot src = m_Slot;
            DragnDropSlot des = FindSlot(eventData.pointerCurrentRaycast.gameObject);
            if (des == null)
            {
                des = FindSlot(eventData.pointerEnter);
            }

            if (src == null || des == null || des == src)
            {
                GoBack();
                return;
            }

            DragnDropItem other = des.item;
            if (other == null)
            {
                src.SetItem(null, 0);
                des.SetItem(this, itemId);
                TSingleton<MergeMgr>.S.SwitchItemData(src, des);
            }
            else if (other.itemId == itemId)
            {
                // The highest level has nothing to merge into.
                if (TDUpgradeItemTable.GetData(itemId + 1) == null)
                {
                    GoBack();
                    return;
                }

                // MergeItemData saves des.item.itemId + 1, so it runs before the level goes up.
                TSingleton<MergeMgr>.S.MergeItemData(src, des);
                other.SetLevel(itemId + 1);
                src.SetItem(null, 0);
                m_Slot = null;
                TSingleton<MergeMgr>.S.RecylePrefab(this);
            }
            else
            {
                src.SetItem(other, other.itemId);
                des.SetItem(this, itemId);
                TSingleton<MergeMgr>.S.SwitchItemData(src, des);
            }
        }

        private void GoBack()
        {
            if (m_Slot != null)
            {
                transform.parent = m_Slot.transform;
            }
            transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// The slot on the object or on one of its parents; a piece found there stands for its
        /// slot.
        /// </summary>
        private DragnDropSlot FindSlot(GameObject target)
        {
            if (target == null)
            {
                return null;
            }

            for (Transform trs = target.transform; trs != null; trs = trs.parent)
            {
                DragnDropSlot slot = trs.gameObject.GetComponent<DragnDropSlot>();
                if (slot != null)
                {
                    return slot;
                }

                DragnDropItem item = trs.gameObject.GetComponent<DragnDropItem>();
                if (item != null && item != this && item.m_Slot != null)
                {
                    return item.m_Slot;
                }
            }
            return null;
        }
    }
}
