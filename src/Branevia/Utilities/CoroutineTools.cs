using System;
using System.Collections;
using UnityEngine;

namespace Branevia.Utilities
{
	/// <summary>
	/// Runs coroutines for code that is not a MonoBehaviour, on a runner object kept across scenes.
	/// </summary>
	public class CoroutineTools : MonoBehaviour
	{
		private static CoroutineTools m_instance;

		public static Coroutine Invoke(Func<IEnumerator> p_routine)
		{
			if (m_instance == null)
			{
				GameObject runner = new GameObject("CoroutineTools");
				DontDestroyOnLoad(runner);
				m_instance = runner.AddComponent<CoroutineTools>();
			}
			return m_instance.StartCoroutine(p_routine());
		}
	}
}
