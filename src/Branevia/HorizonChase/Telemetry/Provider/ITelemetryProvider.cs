using Branevia.HorizonChase.Telemetry.Model;

namespace Branevia.HorizonChase.Telemetry.Provider {
	/// <summary>
	/// An analytics back end that TelemetryService hands its events to.
	/// </summary>
	public interface ITelemetryProvider {
		bool Initialize();
		bool SubmitEvent(TelemetryEvent p_evt);
		void Shutdown();
	}
}
