using UnityEngine;
using UnityEngine.Events;

namespace com.branevia.retroracers.menu.map
{
	/// <summary>
	/// Receives the map animator's event at the end of a cup transition.
	/// </summary>
	public class MapTransitionAnimatorEventListener : MonoBehaviour
	{
		public event UnityAction OnFinishedTransition;

		/// <summary>
		/// Called by the animation event at the end of the transition clip.
		/// </summary>
		public void FinishedTransition()
		{
			if (OnFinishedTransition != null)
			{
				OnFinishedTransition();
			}
		}
	}
}
