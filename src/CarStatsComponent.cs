/*
 * Collects a car's base stats into a list indexed by UpgradeType and takes the player's summed
 * upgrade values from UpgradeManager. Both lists go to each CarStatsElement, which draws its bars
 * from them. OnCarModelChange must run first for a car. OnUpgradeClick then toggles a preview of
 * one upgrade on every element.
 */
using System;
using System.Collections.Generic;
using com.branevia.retroracers.model.item.game.upgrade;
using UnityEngine;

public class CarStatsComponent : MonoBehaviour
{
    [SerializeField]
    private List<CarStatsElement> m_elements;

    [SerializeField]
    private List<float> m_carValues;
    [SerializeField]
    private List<float> m_upgradeValues;

    private bool m_init;

    private string m_cachedUpgradeId;

    private void InitializeList()
    {
        if (m_init)
        {
            return;
        }

        m_carValues = new List<float>();
        // Adds one zero slot per UpgradeType value, because the enum is cast to int and used as an
        // index. Stats that are not filled below stay at 0.
        int upgradeTypeCount = Enum.GetValues(typeof(UpgradeType)).Length;
        for (int i = 0; i < upgradeTypeCount; i++)
        {
            m_carValues.Add(0);
        }

        m_init = true;
    }

    public void OnCarModelChange(string p_carId)
    {
        if (!m_init)
        {
            InitializeList();
        }

        CarModel carModel = GameItemContainer.Instance.GetGameItem<CarModel>(p_carId);
        m_carValues[(int)UpgradeType.ZeroToMaxSpeed] = carModel.ZeroToMaxSpeedInSeconds;
        m_carValues[(int)UpgradeType.MaxNitroSpeed] = carModel.NitroData.MaxSpeedBuffInKPH;
        m_carValues[(int)UpgradeType.MaxSpeed] = carModel.MaxSpeedInKPH;
        m_carValues[(int)UpgradeType.TurnStrength] = carModel.TurningStrength;
        m_carValues[(int)UpgradeType.TankCapacity] = carModel.TankCapacity;

        m_upgradeValues = UpgradeManager.Instance.GetUpgradeValues();

        SetElements(carModel);
    }

    public void OnUpgradeClick(string p_upgradeId)
    {
        Upgrade upgrade = GameItemContainer.Instance.GetGameItem<Upgrade>(p_upgradeId);
        // Selecting the same id twice in a row deselects it. Clicking A then A sends A and then
        // null, while clicking A then B sends A and then B.
        if (m_cachedUpgradeId == p_upgradeId && p_upgradeId != null)
        {
            upgrade = null;
            m_cachedUpgradeId = null;
        }
        else
        {
            m_cachedUpgradeId = p_upgradeId;
        }

        for (int i = 0; i < m_elements.Count; i++)
        {
            m_elements[i].OnUpgradeClick(upgrade);
        }
    }

    private void SetElements(CarModel p_referenceModel)
    {
        for (int i = 0; i < m_elements.Count; i++)
        {
            CarStatsElement item = m_elements[i];
            // The acceleration element also needs the model itself, so the model is handed over
            // before SetElement draws.
            if (item is MaxAccelerationCarStatsElement)
            {
                (item as MaxAccelerationCarStatsElement).ReferenceModel = p_referenceModel;
            }

            item.SetElement(m_carValues, m_upgradeValues);
        }
    }
}
