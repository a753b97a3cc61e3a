using System.Collections.Generic;
using UnityEngine;

namespace com.branevia.retroracers.menu.map
{
	/// <summary>
	/// A cup's page on the map; its button table, when filled, replaces the rows built from the city
	/// order.
	/// </summary>
	public class CupComponent : MonoBehaviour
	{
		public string m_cupId;

		public List<WorldMapView.NavControlRow> m_cityButtonTable = new List<WorldMapView.NavControlRow>();
	}
}
