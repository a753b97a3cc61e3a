/*
 * Shows one of four highlight objects, chosen by CurrentType. Setting CurrentType alone changes
 * nothing: UpdateHighlight must be called, or the object enabled, for the choice to show.
 * UpdateHighlight only turns the chosen object on and leaves the others as they are, so the others
 * are turned off only in Awake and OnDisable.
 */
using UnityEngine;

public class CityHighlightsHelper : MonoBehaviour

{
    public enum HighlightType {
        None,
        Neutral,
        Bonus,
        Passed,
        Gold
    }

    public HighlightType CurrentType { get; set; }
    public GameObject NeutralGO;
    public GameObject BonusGO;
    public GameObject PassedGO;
    public GameObject GoldGO;

    private void Awake()
    {
        DisableHighlights();
    }

    private void OnEnable()
    {
        UpdateHighlight();
    }

    private void OnDisable()
    {
        DisableHighlights();
    }

    public void UpdateHighlight()
    {
        GameObject highlight = null;

        switch (CurrentType)
        {
            case HighlightType.Neutral:
                highlight = NeutralGO;
                break;

            case HighlightType.Bonus:
                highlight = BonusGO;
                break;

            case HighlightType.Passed:
                highlight = PassedGO;
                break;

            case HighlightType.Gold:
                highlight = GoldGO;
                break;

            // None selects no object, so nothing is activated.
            default:
                break;
        }

        if (highlight != null)
        {
            highlight.SetActive(true);
        }
    }

    private void DisableHighlights()
    {
        NeutralGO.SetActive(false);
        BonusGO.SetActive(false);
        PassedGO.SetActive(false);
        GoldGO.SetActive(false);
    }
}
