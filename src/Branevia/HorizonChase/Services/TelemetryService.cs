/*
 * Forwards telemetry events to an analytics provider through one lazily created component. The
 * first SubmitEvent call creates a GameObject. Adding the component runs Awake right away, which
 * registers the instance and builds and initializes the Unity Analytics provider, so later calls
 * reuse it. Any failure or exception comes back as false.
 */
using UnityEngine;
using Branevia.HorizonChase.Telemetry.Model;
using Branevia.HorizonChase.Telemetry.Provider;


namespace Branevia.HorizonChase.Services {
	public class TelemetryService : MonoBehaviour {
		private static TelemetryService m_instance = null;
		private ITelemetryProvider m_provider = null;
		private bool m_initialized = false;
		
		private static TelemetryService Instance {
			get {
				if (m_instance == null) {
					var newGO = new GameObject("TelemetryService");
					m_instance = newGO.AddComponent<TelemetryService>();
				}
				return m_instance;
			}
		}

		public static bool SubmitEvent(TelemetryEvent p_event) {
			if(Instance != null) {
				return Instance.InternalSubmitEvent(p_event);
			}
			return false;
		}

		private void Awake() {
			// A second copy of the component destroys itself, so only the first registered
			// instance keeps the provider.
			if (m_instance != null && m_instance != this) {
				Destroy(this);
				return;
			}

			m_instance = this;
			Preprocess();
		}

		private void Preprocess() {
			if (!m_initialized || m_provider == null) {
				m_initialized = true;
				m_provider = new UnityAnalyticsTelemetryProvider();
				m_provider.Initialize();
			}
		}

		private void Postprocess() {
			if (!m_initialized || m_provider == null) { return; }
			
			m_provider.Shutdown();
        }

		private bool InternalSubmitEvent(TelemetryEvent p_evt) {
			if(!m_initialized || m_provider == null) { return false; }

			bool l_success = false;
			try {
				l_success = m_provider.SubmitEvent(p_evt);
			} catch {
				// Exceptions may be thrown but that must not disrupt the game
			}
			
			return l_success;
		}
	}
}
