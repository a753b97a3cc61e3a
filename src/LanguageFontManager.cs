using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Swaps every Text font to a per-language font, or to DefaultFont when no override matches.
/// </summary>
public class LanguageFontManager : MonoBehaviour {

	[Tooltip("This is the font all the texts will be set if there are no overrides.")]
	public Font DefaultFont;
	
	[Tooltip("Defines the list of overridden fonts for specific languages.")]
	public List<LanguageFontInfo> OverrideInfos;
	
	// Use this for initialization
	void Start () 
	{
		UpdateFonts();
	}
	
	private void UpdateFonts()
	{
		// get the current language
		string curLanguage = TextLocalization.CurrentLanguage;
		
		// get the default font 
		Font overrideFont = DefaultFont;
		
		// find an override for this language
		for (int i = 0; i < OverrideInfos.Count; i++)
		{
			// The first matching entry wins, and later duplicates for the same language are
			// ignored.
			if (OverrideInfos[i].Language.Equals(curLanguage))
			{
				overrideFont = OverrideInfos[i].FontOverride;
				break;
			}
		}
		
		// override the fonts
		if (overrideFont != null)
		{
			// find all the Texts on the scene
			Text[] allTexts = Resources.FindObjectsOfTypeAll<Text>();
			
			for (int i = 0; i < allTexts.Length; i++)
			{
				Text text = allTexts[i];

				// check if its participates in the language rule
				if (text.font != null && ShouldOverride(text.font))
				{
					text.font = overrideFont;
				}


			}
		}
	}

	/// <summary>
	/// Only fonts named with an underscore whose second part is not an integer are replaced. For
	/// example, "Main_Bold" is replaced and "Main_2" is kept.
	/// </summary>
	private bool ShouldOverride(Font p_font)
	{
		// cut the font name into its parts
		string [] fontNameChops = p_font.name.Split('_');

		if (fontNameChops.Length <= 1)
		{
			return false;
		}

		// it should not override it
		int number;
		return !int.TryParse(fontNameChops[1], out number);
	}

	[System.Serializable]
	public struct LanguageFontInfo
	{
		public string Language;
		public Font	  FontOverride;
	}
}
