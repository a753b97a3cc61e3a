/*
 * Component contract: Initialize binds an owner of type T, and SetupRace receives a Race.
 */
using UnityEngine;
using com.branevia.retroracers.model.item.game.race;

public interface IMapRaceComponent<T>
{
	void Initialize( T p_owner );
	void SetupRace( com.branevia.retroracers.model.item.game.race.Race p_race );
}
