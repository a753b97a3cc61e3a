using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's texts in the selected language: a string table per language code, read from
/// Resources/Localization/&lt;code&gt;. A key missing from the table reads as in the default
/// language, and one missing there too is shown as it is.
/// </summary>
public static class TextLocalization
{
	private const string c_defaultLanguage = "en";

	private static Dictionary<string, string> m_table = new Dictionary<string, string>();
	private static Dictionary<string, string> m_defaultTable;

	public static string CurrentLanguage { get; private set; }

	/// <summary>
	/// Loads the default language once; later calls keep the selected one.
	/// </summary>
	public static void Init()
	{
		if (CurrentLanguage == null)
		{
			SelectLanguage(c_defaultLanguage);
		}
	}

	/// <summary>
	/// A language with no table leaves the current one selected.
	/// </summary>
	public static void SelectLanguage(string p_language)
	{
		Dictionary<string, string> table = Load(p_language);
		if (table == null)
		{
			Debug.LogWarning("[TextLocalization] No texts for language " + p_language);
			return;
		}
		m_table = table;
		m_defaultTable = m_defaultTable ?? Load(c_defaultLanguage);
		CurrentLanguage = p_language;
	}

	private static Dictionary<string, string> Load(string p_language)
	{
		TextAsset table = Resources.Load<TextAsset>("Localization/" + p_language);
		return table != null ? JsonMapper.ToObject<Dictionary<string, string>>(table.text) : null;
	}

	public static string Localize(string p_key)
	{
		string text;
		return p_key != null && (m_table.TryGetValue(p_key, out text) || (m_defaultTable != null && m_defaultTable.TryGetValue(p_key, out text))) ? text : p_key;
	}
}
