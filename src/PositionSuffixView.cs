/*
 * Writes a race position's ordinal, or a ready-made suffix string, into a Text component on the
 * same object.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PositionSuffixView : MonoBehaviour
{
    private Text m_text;

    /// <summary>
    /// Must run before UpdateText(int), which uses m_text with no null check.
    /// </summary>
    public void FindTextReference()
    {
        m_text = gameObject.GetComponent<Text>();
    }

    public void UpdateText(int p_position)
    {
        m_text.text = HudController.GetOrdinal(p_position);
    }

    public void UpdateText(String p_ordinal)
    {
        // Without a text reference, logs the object's hierarchy path instead of writing.
        if (m_text != null)
        {
            m_text.text = p_ordinal;
        }
        else
        {
            Debug.Log("No text found on " + TransformUtils.GetHierarchyNames(transform, 3));
        }
    }
}
