using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cars of the game as the garage and the race show them; the cars themselves are the game
/// items of the content.
/// </summary>
public class CarModelDataList : ScriptableObject
{
    /// <summary>
    /// Cars left out of the garage while the player doesn't own them.
    /// </summary>
    public List<string> IgnoredCarModelIds = new List<string>();

    /// <summary>
    /// Share of a car's length used when telling a back collision from a side one.
    /// </summary>
    public float CarLengthOffsetForBackCollision = 0.5f;

    /// <summary>
    /// A new list of the content's cars, in content order.
    /// </summary>
    public List<CarModel> CarModels
    {
        get { return GameItemContainer.Instance.GetItemsOfType<CarModel>(); }
    }

    /// <summary>
    /// Null when no car has this id.
    /// </summary>
    public CarModel GetNamedModel(string p_carId)
    {
        return GameItemContainer.Instance.GetGameItem<CarModel>(p_carId);
    }
}
