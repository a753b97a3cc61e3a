using System;

/// <summary>
/// The reward data of a claimed quest milestone: the coins it gives.
/// </summary>
[Serializable]
public class QuestRewardJSON
{
	public int coins;
}
