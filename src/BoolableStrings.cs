using System;
using System.Collections.Generic;

/// <summary>
/// A list of strings, each with a flag telling whether it is selected.
/// </summary>
[Serializable]
public class BoolableStrings
{
    public List<string> Values = new List<string>();
    public List<bool> Selected = new List<bool>();

    public int Count
    {
        get { return Values.Count; }
    }

    public string this[int p_index]
    {
        get { return Values[p_index]; }
    }

    /// <summary>
    /// Entries without a flag count as not selected.
    /// </summary>
    public bool IsSelected(int p_index)
    {
        return p_index < Selected.Count && Selected[p_index];
    }

    public void Clear()
    {
        Values.Clear();
        Selected.Clear();
    }

    /// <summary>
    /// The new strings are added unselected.
    /// </summary>
    public void AddRange(List<string> p_values)
    {
        for (int i = 0; i < p_values.Count; i++)
        {
            Values.Add(p_values[i]);
            Selected.Add(false);
        }
    }
}
