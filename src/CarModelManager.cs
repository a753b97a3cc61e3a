using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car models of a race: the one the player chose and the ones the opponents drive.
/// </summary>
public class CarModelManager : MonoBehaviour
{
	/// <summary>
	/// The chosen car, else the last one chosen, else the first car of the content.
	/// </summary>
	public string PlayerCarId
	{
		get
		{
			if (!string.IsNullOrEmpty(StaticData.CarId))
			{
				return StaticData.CarId;
			}
			string lastChosen = UserProfilePersistence.Instance.UserProfile.LastChosenCar;
			if (!string.IsNullOrEmpty(lastChosen))
			{
				return lastChosen;
			}
			List<CarModel> models = GameItemContainer.Instance.GetItemsOfType<CarModel>();
			return (models.Count > 0) ? models[0].ItemId : null;
		}
	}

	public CarModel GetPlayerModel()
	{
		return GameItemContainer.Instance.GetGameItem<CarModel>(PlayerCarId);
	}

	/// <summary>
	/// The opponents drive the content's cars in turn, leaving out the player's when there are
	/// others.
	/// </summary>
	public CarModel GetEnemyModel(int p_index)
	{
		List<CarModel> models = GameItemContainer.Instance.GetItemsOfType<CarModel>();
		string playerCarId = PlayerCarId;
		if (models.Count > 1)
		{
			models.RemoveAll(m => m.ItemId == playerCarId);
		}
		return (models.Count > 0) ? models[p_index % models.Count] : null;
	}
}
