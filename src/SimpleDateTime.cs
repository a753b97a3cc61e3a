using System;
using UnityEngine;

/// <summary>
/// A date and hour as the inspector edits it, read as local time.
/// </summary>
[Serializable]
public class SimpleDateTime
{
    [SerializeField] private int m_year = 1;
    [SerializeField] private int m_month = 1;
    [SerializeField] private int m_day = 1;
    [SerializeField] private int m_hour = 0;

    public DateTime GetDateTime()
    {
        return new DateTime(m_year, m_month, m_day, m_hour, 0, 0, DateTimeKind.Local);
    }
}
