/// <summary>
/// Layout of a city button on the map: one bonus race, two races or three races.
/// </summary>
public enum CityButtonStates
{
    Bonus,
    TwoRaces,
    ThreeRaces
}
