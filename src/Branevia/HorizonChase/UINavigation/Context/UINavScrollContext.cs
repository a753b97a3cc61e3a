/*
 * When a control in this context is activated, the ScrollRect scrolls horizontally toward that
 * control's place among the content's children. A coroutine eases the normalized position toward
 * the target each frame until it is within a small tolerance. Each new activation stops any scroll
 * still running before starting its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine.Events;
using Branevia.HorizonChase.UINavigation;


namespace Branevia.HorizonChase.UINavigation.Context
{
    public class UINavScrollContext : UINavContext
    {
        [SerializeField, Space(10)]
        private ScrollRect  m_scroll;
        [SerializeField]
        private float       m_scrollSpeed = 4.5f;


        protected override void OnControlActivation(UINavControl p_control)
        {
            base.OnControlActivation(p_control);
            StopAllCoroutines(); 
            StartCoroutine(ScrollToItemCR(p_control.GetComponent<RectTransform>()));
        }

        private System.Collections.IEnumerator ScrollToItemCR(RectTransform p_targetRect)
        {
            int index = p_targetRect.transform.GetSiblingIndex();
            int lastIndex = m_scroll.content.transform.childCount - 1;
            // The sibling index maps to 0..1. For example, index 2 with five children (lastIndex
            // 4) gives 0.5. With one child or none, the target is 0.
            float targetPosition = lastIndex > 0 ? (float)index / lastIndex : 0f;
            while (true) {
                m_scroll.horizontalNormalizedPosition = Mathf.Lerp(m_scroll.horizontalNormalizedPosition, targetPosition, Time.deltaTime * m_scrollSpeed);
                if (Mathf.Abs(m_scroll.horizontalNormalizedPosition - targetPosition) < 0.0005f)
                    break;
                yield return null;
            }
        }
    }
}
