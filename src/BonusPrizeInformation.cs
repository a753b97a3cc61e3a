using System;

/// <summary>
/// The prize part of a bonus race panel; the prize car picture is set by the panel itself.
/// </summary>
[Serializable]
public class BonusPrizeInformation
{
}
