/*
 * Rebuilds the player's unlock state from saved race results. Validate sums tokens from every
 * player race and unlocks the cups, cities and races those tokens and earlier finishes allow. It
 * then grants prize cars for gold results, recomputes the pending-upgrade flag and the extra
 * unlockables, stores the token total and commits the profile. All state lives in the shared
 * PlayerItemContainer, GameItemContainer and UserProfilePersistence singletons, so each step sees
 * what earlier steps added.
 */
using UnityEngine;
using System.Collections.Generic;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.game.cup;
using com.branevia.retroracers.model.item.player.cup;
using com.branevia.retroracers.model.item.player.city;
using com.branevia.retroracers.model.item.player.race;
using com.branevia.retroracers.model.item.player.upgrade;
using com.branevia.retroracers.model.item.game.upgrade;


public static class PlayerItemValidator
{
	/// <summary>
	/// Used twice: a race unlocks once the previous race's best position is 1 to this value, and
	/// GetTokensCollected divides by it, so any worse position earns nothing.
	/// </summary>
	public const int MIN_RACE_POSITION_REQUIREMENT = 5;
	public const int MIN_BONUS_RACE_POSITION_REQUIREMENT = 3;
	
	public static void Validate ( bool p_notifyChanges = true )
	{
		// Computed once before unlocking, so this one total is the cost threshold for every cup
		// and city in this pass.
		int numberOfTokens = GetUpdatedNumberOfTokens();
		ValidateCups( numberOfTokens );
		ValidateCars();
		ValidateUpgrades();
		// Runs after ValidateCars because it checks for the explorer car that ValidateCars may
		// have just granted.
		ValidateUnlocks();
		
		UserProfilePersistence.Instance.SetNumberOfTokens( numberOfTokens, p_notifyChanges );
		
		UserProfilePersistence.Instance.CommitProfile();
	}
	
	/// <summary>
	/// Creates any missing player cup, city and race for every valid cup and marks each race
	/// finished. The best position is 1 when gold is set, otherwise a random 2 to 4, since Unity's
	/// integer Random.Range excludes the upper bound. The pro flag is only ever set here, never
	/// cleared.
	/// </summary>
	private static void FinishAllCups(bool gold, bool proScore)
	{
		UserProfilePersistence.Instance.SetUnlockedFullGame(true, UserProfile.UnlockMode.MobileUnlock);
		UserProfilePersistence.Instance.SetShownCreditsBeforeGameOver(true);
		
		List<Cup> validCups = GameItemContainer.Instance.GetValidCups();
		for(int i = 0; i < validCups.Count; ++i)
		{
			PlayerCup pCup = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerCup>(validCups[i].ItemId);
			if (pCup == null)
			{
				pCup = new PlayerCup(validCups[i]);
				UserProfilePersistence.Instance.AddPlayerCupToUserProfile(pCup, false, true);
			}
			
			List<Race> races = GameItemUtils.GetAllRacesInCup(validCups[i]);
			for (int j = 0; j < races.Count; j++)
			{
				Race race = races[j];
				PlayerCity pCity = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerCity>(race.CityId);
				if (pCity == null)
				{
					City gameCity = GameItemContainer.Instance.GetGameItem<City>(race.CityId);
					pCity = new PlayerCity(gameCity);
					UserProfilePersistence.Instance.AddPlayerCityToUserProfile(pCity, false);
				}
				pCity.IsBonusAndSeenPopup = true;
				
				PlayerRace pRace = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(race.ItemId);
				if (pRace == null)
				{
					pRace = new PlayerRace(race);
					UserProfilePersistence.Instance.AddPlayerRaceToUserProfile(pRace, true);
				}
				
				pRace.BestPosition = gold ? 1 : Random.Range(2, 5);
				if(proScore)
					pRace.HasProScore = true;
			}
		}
		
		//PROFILE DATA
		
		UserProfilePersistence.Instance.SetNumberOfTokens(0xFFFF, false);
		UserProfilePersistence.Instance.SaveCurrent();
		PlayerItemContainer.Instance.UpdateContainer();
	}
	
	/// <summary>
	/// Each flag is set and its achievement reported only while it is still locked, so repeated
	/// validation reports nothing twice.
	/// </summary>
	private static void ValidateUnlocks()
	{
		if ( PlayerItemUtils.HasFinishedGame() )
		{
			if (!UserProfilePersistence.Instance.UserProfile.ClassicTuneUnlockable.Unlocked)
			{
				UserProfilePersistence.Instance.SetClassicTuneUnlocked(true);
				SocialManager.Instance.ReportOstUnlockedAchievement();
			}
		}
		
		PlayerCarModel carModel = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerCarModel>("explorer");
		if(carModel != null && !UserProfilePersistence.Instance.UserProfile.FinalCarUnlockable.Unlocked)
		{
			UserProfilePersistence.Instance.SetFinalCarUnlocked(true);
			SocialManager.Instance.ReportExplorerUnlockedAchievement();
		}
		
		if ( PlayerItemUtils.HasCompletedGameWithProStamp() )
		{
			if (!UserProfilePersistence.Instance.UserProfile.PixelCameraUnlockable.Unlocked)
			{
				UserProfilePersistence.Instance.SetPixelCameraUnlocked(true);
				SocialManager.Instance.ReportRetroUnlockedAchievement();
			}	
		}
	}
	
	private static void ValidateCars()
	{
		// Tracks whether the explorer car is earned: it stays true only if every valid cup and its
		// bonus city are gold, and it also stays true when there are no valid cups.
		bool cruiserGranted = true;
		UserProfilePersistence.Instance.LastCarUnlockedId = null;
		GiveCar ("cruiser", true);
		List<Cup> validCups = GameItemContainer.Instance.GetValidCups ();
		for (int i = 0; i < validCups.Count; i++)
		{
			bool cupReachedGold = PlayerItemUtils.IsCupGolden (validCups [i]);
			bool bonusCityReachedGold = PlayerItemUtils.IsBonusCityGolden(validCups [i]);

			if (cupReachedGold)
				GiveCar (validCups [i].PrizeCar, true);
			if (bonusCityReachedGold)
			{
				City bonusCity = GetBonusCity(validCups[i]);
				GiveCar(bonusCity.PrizeCar);
			}

			cruiserGranted = cruiserGranted && cupReachedGold && bonusCityReachedGold;
		}
		if (cruiserGranted)
		{
			// Drops player cups whose game cup is not valid; i-- keeps the index on the element
			// that slid into the removed slot, and the remaining count must then equal the valid
			// cup count.
			var playerCups = PlayerItemContainer.Instance.GetPlayerItemsByType<PlayerCup> ();
			for (int i = 0; i < playerCups.Count; i++)
			{
				var cup = GameItemContainer.Instance.GetGameItem<Cup>( playerCups[i].BaseGameItemId );
				if ( !validCups.Contains(cup) )
				{
					playerCups.RemoveAt(i--);
				}
			}
			cruiserGranted = cruiserGranted && playerCups.Count == validCups.Count;
		}
		if (cruiserGranted)
		{
			GiveCar ("explorer", true);
		}
	}
	
	/// <summary>
	/// With 4 upgrades deserved and 3 owned the flag is true; with 3 and 3 it is false.
	/// </summary>
	private static void ValidateUpgrades()
	{
		int deservedUpgrades = PlayerItemUtils.GetNumberOfDeservedUpgrades();
		int ownedUpgrades = PlayerItemContainer.Instance.GetPlayerItemsByType<PlayerUpgrade>().Count;
		bool pendingUpgrade = deservedUpgrades > ownedUpgrades;
		UserProfilePersistence.Instance.SetPendingUpgrade(pendingUpgrade, false);
	}
	
	/// <summary>
	/// Returns the first city in CityIds order whose IsBonus is set, or null.
	/// </summary>
	private static City GetBonusCity(Cup cup)
	{
		for (int i = 0; i < cup.CityIds.Count; i++)
		{
			City city = GameItemContainer.Instance.GetGameItem<City>( cup.CityIds[i] );
			if (city.IsBonus)
				return city;
		}
		return null;
	}
	
	/// <summary>
	/// Does nothing for a null or empty id or an item the player already owns, so repeated calls
	/// are harmless; ids containing "cruiser" send no telemetry.
	/// </summary>
	private static void GiveCar ( string p_carId, bool p_save = true )
	{
		if ( string.IsNullOrEmpty(p_carId) ) { return; }
		
		if ( PlayerItemContainer.Instance.HasPlayerItem( p_carId ) ) { return; }
		
		if(!p_carId.Contains("cruiser")) 
			TelemetryManager.DispatchCarUnlocked(p_carId);
		
		CarModel carModel = GameItemContainer.Instance.GetGameItem<CarModel>( p_carId);
		PlayerCarModel pCarModel = new PlayerCarModel(carModel);
		UserProfilePersistence.Instance.AddPlayerCarModelToUserProfile( pCarModel, p_save );
	}
	
	/// <summary>
	/// Walks every cup in the game data, not only valid ones, skipping cups whose TokenCost exceeds
	/// the tokens. Ids containing "ev_" are added with a different flag, send no telemetry and
	/// never become LastUnlockedCup, which ends as the last affordable non-event cup in list order.
	/// </summary>
	private static bool ValidateCups ( int p_tokens )
	{	
		List<Cup> cups = GameItemContainer.Instance.GetItemsOfType<Cup>();
		bool anyCupAdded = false;
		for ( int i = 0; i < cups.Count; ++i )
		{
			Cup cup = cups[i];
			if ( cup.TokenCost > p_tokens ) { continue; }
			
			PlayerCup pCup = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerCup>(cups[i].ItemId);
			bool isTimeTrialEvent = cup.ItemId.Contains("ev_");
			if ( pCup == null )
			{
				if ( isTimeTrialEvent )
				{
					anyCupAdded = true;
					pCup = new PlayerCup( cup );
					UserProfilePersistence.Instance.AddPlayerCupToUserProfile(pCup, true, true);
				}
				else
				{
					anyCupAdded = true;
					pCup = new PlayerCup( cup );
					UserProfilePersistence.Instance.AddPlayerCupToUserProfile(pCup, false, true);
					TelemetryManager.DispatchCupUnlocked(cup.ItemId);
				}
			}
			if ( !isTimeTrialEvent)
			{
				UserProfilePersistence.Instance.UserProfile.LastUnlockedCup = cup.ItemId;
			}
			// The call comes first so the || never short-circuits it; the cities of every
			// affordable cup must be checked.
			anyCupAdded = ValidateCities(cups[i], p_tokens) || anyCupAdded;
		}
		return anyCupAdded;
	}
	
	private static bool ValidateCities (Cup cup, int p_tokens)
	{
		bool anyCityAdded = false;
		for (int i = 0; i < cup.CityIds.Count; i++)
		{
			City city = GameItemContainer.Instance.GetGameItem<City>( cup.CityIds[i] );
			if ( city.TokenCost > p_tokens ) { continue; }
			
			PlayerCity pCity = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerCity>( city.ItemId );
			if ( pCity == null ) 
			{ 
				anyCityAdded = true;
				pCity = new PlayerCity( city );
				UserProfilePersistence.Instance.AddPlayerCityToUserProfile( pCity, true );
			}
			
			anyCityAdded = ValidateRaces( city ) || anyCityAdded;
		}
		
		return anyCityAdded;
	} 
	
	/// <summary>
	/// Race 0 of a city always unlocks; a later race unlocks only if the race before it has a best
	/// position from 1 to 5, with 0 not counting. A previous best of 4 adds the race, but 6 does
	/// not.
	/// </summary>
	private static bool ValidateRaces ( City p_city )
	{
		bool anyRaceAdded = false;
		for (int i = 0; i < p_city.RacesIds.Count; i++)
		{
			Race race = GameItemContainer.Instance.GetGameItem<Race>( p_city.RacesIds[i] );
			PlayerRace pRace = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>( race.ItemId );
			if ( pRace != null ) { continue; }
			
			Race previousRace = GameItemContainer.Instance.GetGameItem<Race>( 
				(p_city.RacesIds[Mathf.Clamp(i-1, 0, p_city.RacesIds.Count)]));
			PlayerRace previousPlayerRace = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(
				previousRace.ItemId);

			bool hasReachedMinimumPosition = previousPlayerRace != null &&
				previousPlayerRace.BestPosition != 0 &&
				previousPlayerRace.BestPosition <= MIN_RACE_POSITION_REQUIREMENT;
			
			if ( i == 0 || hasReachedMinimumPosition )
			{
				anyRaceAdded = true;
				pRace = new PlayerRace( race );
				UserProfilePersistence.Instance.AddPlayerRaceToUserProfile( pRace, true );
			}
		}
		return anyRaceAdded;
	}
	
	/// <summary>
	/// Removes a fifth of TokenPrize per position after first, multiplying before the integer
	/// division, then clamps the result to 0..TokenPrize. With a prize of 10, position 3 gives 10 -
	/// 2*10/5 = 6 and position 6 gives 0. With a prize of 7, position 2 gives 7 - 7/5 = 6.
	/// </summary>
	public static int GetTokensCollected ( string p_raceId, int p_position )
	{
		Race race = GameItemContainer.Instance.GetGameItem<Race>(p_raceId);
		int maxTokensAward = race.TokenPrize;
		return Mathf.Clamp( maxTokensAward - ((p_position - 1 ) * maxTokensAward / MIN_RACE_POSITION_REQUIREMENT), 0, maxTokensAward);
	}

	/// <summary>
	/// A race with 6 tokens, 20 coins and 3 fuel adds 29; with no races the sum is 0.
	/// </summary>
	public static int GetUpdatedNumberOfTokens ()
	{
		int tokens = 0;
		var playerRaces = PlayerItemContainer.Instance.GetPlayerItemsByType<PlayerRace>();
		for (int i = 0; i < playerRaces.Count; i++)
		{
			tokens += playerRaces[i].TokensCollected + playerRaces[i].CoinsCollected + playerRaces[i].FuelRemaining;
		}
		return tokens;
	}

	/// <summary>
	/// Needs the full TokenPrize and every coin. It saves at once and does nothing when the player
	/// has no record for the race.
	/// </summary>
	public static void ValidateProScore(Race p_race, int p_tokensEarned, int p_coinsCollected)
	{
		//Conditions for pro score
		if(p_tokensEarned == p_race.TokenPrize && p_coinsCollected == p_race.NumberOfCoins)
		{
			PlayerRace pRace = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>( p_race.ItemId );
			if(pRace != null)
			{
				pRace.HasProScore = true;
				UserProfilePersistence.Instance.SaveCurrent();
			}
		}
	}
}
