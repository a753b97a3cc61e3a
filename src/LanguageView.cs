/*
 * Shows one toggle per supported language, marks the current one on enable and applies a new
 * choice at once. Each OnXChange handler ignores the off event and passes a language code to
 * SetLanguage. SetLanguage saves and selects that code. It also swaps the back button for a
 * back-to-title button whenever the code differs from the language active at enable. OnButtonBack
 * commits the profile and reloads the title scene only in that case.
 */
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;
using UnityEngine.UI;

public class LanguageView : MonoBehaviour
{
    #region inspector references

    [SerializeField] private Toggle m_english;
    [SerializeField] private Toggle m_portuguese;
    [SerializeField] private Toggle m_french;
    [SerializeField] private Toggle m_spanish;
    [SerializeField] private Toggle m_german;
    [SerializeField] private Toggle m_italian;

    [SerializeField] private Toggle m_japanese;
    [SerializeField] private Toggle m_chineseSimplified;
    [SerializeField] private Toggle m_chineseTraditional;
    [SerializeField] private Toggle m_korean;

    [SerializeField] private UINavContext m_navContext;

    [SerializeField] private GameObject m_backButton;
    [SerializeField] private GameObject m_backToTitleButton;

    #endregion

    /// <summary>
    /// True when the last selected language differs from m_startingLanguage; re-selecting the
    /// starting language sets it back to false.
    /// </summary>
    private bool m_languageChanged;

    private string m_startingLanguage; // Used to check changes

    private void OnEnable()
    {
        Toggle toggle = null;
        // An unknown code logs an error, leaves every toggle as it was and focuses no nav control.
        switch (TextLocalization.CurrentLanguage)
        {
            case "en": toggle = m_english; break;
            case "pt": toggle = m_portuguese; break;
            case "fr": toggle = m_french; break;
            case "de": toggle = m_german; break;
            case "es": toggle = m_spanish; break;
            case "it": toggle = m_italian; break;
            case "jp": toggle = m_japanese; break;
            case "cs": toggle = m_chineseSimplified; break;
            case "tw": toggle = m_chineseTraditional; break;
            case "kr": toggle = m_korean; break;
            default: Debug.LogError("Couldn't find language: " + TextLocalization.CurrentLanguage); break;
        }

        if (toggle != null)
        {
            toggle.isOn = true;

            UINavControl control = toggle.GetComponent<UINavControl>();
            m_navContext.SetActiveControl(control);
        }

        // Reset after the toggle is set, so the view always opens with the plain back button
        // whatever handlers ran above.
        m_languageChanged = false;
        m_backButton.SetActive(true);
        m_backToTitleButton.SetActive(false);

        // Captured last; SetLanguage compares every later choice against this value.
        m_startingLanguage = TextLocalization.CurrentLanguage;
    }

    /// <summary>
    /// Same pattern for every language handler: the false event from the toggle being turned off
    /// returns early, so only the newly chosen language is applied.
    /// </summary>
    public void OnEnglishChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("en");
    }

    public void OnPortugueseChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("pt");
    }

    public void OnFrenchChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("fr");
    }

    public void OnSpanishChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("es");
    }

    public void OnGermanChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("de");
    }

    public void OnItalianChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("it");
    }

    public void OnJapaneseChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("jp");
    }

    public void OnChineseSimplifiedChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("cs");
    }

    public void OnChineseTraditionalChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("tw");
    }

    public void OnKoreanChange(bool p_value)
    {
        if (!p_value) { return; }
        SetLanguage("kr");
    }

    public void OnButtonBack()
    {
        // With no language change nothing happens here.
        if (m_languageChanged)
        {
            // Committed before the scene load so the new language is kept in the saved profile.
            UserProfilePersistence.Instance.CommitProfile();
            LoadingManager.LoadScene(EProjectScene.Title, 0f, false);
        }
    }

    private void SetLanguage(string p_language)
    {
        // Example: starting at "en", picking "fr" sets the flag and shows back-to-title; picking
        // "en" again clears it and restores the plain back button.
        m_languageChanged = !p_language.Equals(m_startingLanguage);
        m_backButton.SetActive(!m_languageChanged);
        m_backToTitleButton.SetActive(m_languageChanged);

        // Stored in the profile and applied to TextLocalization right away, so text switches
        // before the profile is committed.
        UserProfilePersistence.Instance.SetSelectedLanguage(p_language);
        TextLocalization.SelectLanguage(p_language);
    }
}
