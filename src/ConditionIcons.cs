using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weather icons of a race panel; an icon is shown when its object's name is one of the race's
/// conditions.
/// </summary>
[Serializable]
public class ConditionIcons
{
    public List<GameObject> Icons = new List<GameObject>();

    public void SetConditions(List<string> p_conditions)
    {
        for (int i = 0; i < Icons.Count; i++)
        {
            if (Icons[i] != null)
            {
                Icons[i].SetActive(p_conditions.Contains(Icons[i].name));
            }
        }
    }
}
