/*
 * Starts and stops rain or snow, each over a given transition duration.
 */
using UnityEngine;


public interface IWeatherEventHandler
{
	void StartRain( float p_transitionDuration );
	void StopRain( float p_transitionDuration );
	void StartSnow( float p_transitionDuration );
	void StopSnow( float p_transitionDuration );
}
