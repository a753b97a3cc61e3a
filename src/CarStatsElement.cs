/*
 * Draws one stat row for the UpgradeType in Type. It shows three stacked fill bars: the car alone,
 * the car plus upgrades without the previewed one, and the car plus all upgrades, together with a
 * localized level word. SetElement reads the shared stat lists, and OnUpgradeClick adds or clears
 * the preview of one upgrade. Both rely on GetPercentage to map values into MinMax.
 */
using System.Collections.Generic;
using com.branevia.retroracers.model.item.game.upgrade;
using UnityEngine;
using UnityEngine.UI;

public class CarStatsElement : MonoBehaviour
{
    [SerializeField]
    protected UpgradeType Type;

    [SerializeField]
    protected Vector2 MinMax;
    [SerializeField]
    protected Image m_imgBarCar;
    [SerializeField]
    protected Image m_imgBarUpgrade;
    [SerializeField]
    protected Image m_imgBarSelectedUpgrade;
    [SerializeField]
    protected Text m_txtInfo;
    [SerializeField]
    protected Text m_txtSelectedUpgradePercentage;

    /// <summary>
    /// Cached by SetElement so that OnUpgradeClick can redraw without the lists.
    /// </summary>
    protected float m_carValue;
    protected float m_combinedUpgradeValue;
    protected float m_selectedUpgradeValue;

    public virtual void SetElement(List<float> p_carValues, List<float> p_upgradeValues)
    {
        m_carValue = p_carValues[(int)Type];
        m_combinedUpgradeValue = p_upgradeValues[(int)Type];

        float carPercentage = GetPercentage(m_carValue, MinMax.x, MinMax.y);
        // The upgrade bar leaves out the selected upgrade preview, which the selected bar shows on
        // top of it up to car plus all upgrades.
        float upgradePercentage = GetPercentage(m_carValue + m_combinedUpgradeValue - m_selectedUpgradeValue, MinMax.x, MinMax.y);

        m_imgBarCar.fillAmount = carPercentage;
        m_imgBarUpgrade.fillAmount = upgradePercentage;
        m_imgBarSelectedUpgrade.fillAmount = GetPercentage(m_carValue + m_combinedUpgradeValue, MinMax.x, MinMax.y);

        string localizationKey = GetLocalizationKey();
        m_txtInfo.text = TextLocalization.Localize(localizationKey);
    }

    /// <summary>
    /// Buckets the fuller of the car and upgrade bars in steps of 0.2, with inclusive upper bounds.
    /// For example, 0.45 gives "medium" and 0.8 gives "high".
    /// </summary>
    private string GetLocalizationKey()
    {
        float upgradePercentage = Mathf.Max(m_imgBarCar.fillAmount, m_imgBarUpgrade.fillAmount);

        if (upgradePercentage <= 0.2f)
        {
            return "very_low";
        }
        else if (upgradePercentage <= 0.4f)
        {
            return "low";
        }
        else if (upgradePercentage <= 0.6f)
        {
            return "medium";
        }
        else if (upgradePercentage <= 0.8f)
        {
            return "high";
        }
        else
        {
            return "very_high";
        }
    }

    public void OnUpgradeClick(Upgrade p_upgrade)
    {
        m_selectedUpgradeValue = 0;
        float upgradePercentage = GetPercentage(m_carValue + m_combinedUpgradeValue, MinMax.x, MinMax.y);
        // With no upgrade, the label is hidden and the upgrade bar fills up to the full total
        // again.
        if (p_upgrade == null)
        {
            m_txtSelectedUpgradePercentage.gameObject.SetActive(false);
            m_imgBarUpgrade.fillAmount = upgradePercentage;
            return;
        }

        for (int i = 0; i < p_upgrade.UpgradeNumbers.Count; i++)
        {
            if (p_upgrade.UpgradeNumbers[i].Type == Type)
            {
                m_selectedUpgradeValue += p_upgrade.UpgradeNumbers[i].Value;
            }
        }

        // An upgrade with no number for this Type leaves the bar and the label as they were.
        if (m_selectedUpgradeValue == 0)
        {
            return;
        }

        m_txtSelectedUpgradePercentage.gameObject.SetActive(true);
        upgradePercentage = GetPercentage(m_carValue + m_combinedUpgradeValue - m_selectedUpgradeValue, MinMax.x, MinMax.y);
        m_imgBarUpgrade.fillAmount = upgradePercentage;

        // The percentage is relative to the car's base value: a value of 200 with 20 selected
        // reads "+10%".
        float percentage = Mathf.Abs(m_selectedUpgradeValue / m_carValue * 100);
        m_txtSelectedUpgradePercentage.text = string.Format("+{0:0}%", percentage);
    }

    /// <summary>
    /// When MinMax.x is below MinMax.y, the value is placed normally in the range. Otherwise the
    /// range is read reversed: the relative percentage of the absolute value is taken between y and
    /// x and subtracted from 1. A value of exactly 0 maps to an empty bar.
    /// </summary>
    protected virtual float GetPercentage(float p_reference, float p_min, float p_max)
    {
        if (p_min < p_max)
        {
            return PercentageUtils.GetRelativePercentage(p_reference, p_min, p_max);
        }
        else
        {
            if (p_reference == 0)
            {
                return 0;
            }
            else
            {
                return 1 - PercentageUtils.GetRelativePercentage(Mathf.Abs(p_reference), p_max, p_min);
            }
        }
    }
}
