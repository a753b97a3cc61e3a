/*
 * Shows a reward screen. SetNextButton leaves exactly one of three next buttons active, and
 * SetTitle localizes the title key. SetCar spawns the car's prefab under the reward transform,
 * moves the camera to a fixed spot and swaps the prefab's shadow material.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component that contains car rendering and reward related buttons and strings.
/// </summary>
public class CarRewardsComponent : MonoBehaviour
{
    [SerializeField]
    private GameObject m_goNextButton;
    [SerializeField]
    private GameObject m_goNextButtonRewards;
    [SerializeField]
    private GameObject m_goNextButtonUpgrade;
    [SerializeField]
    private Text m_txtTitle;
    [SerializeField]
    private Text m_txtCar;
    [SerializeField]
    private Transform m_rewardCarTransform;
    [SerializeField]
    private Material m_rewardShadowMaterial;

    public void SetNextButton( bool p_hasUpgrade,  bool p_hasRewards)
    {
        // Upgrade wins over rewards: with both true only the upgrade button shows, and with
        // neither the plain next button shows.
        if (p_hasUpgrade)
        {
            m_goNextButton.SetActive(false);
            m_goNextButtonUpgrade.SetActive(true);
            m_goNextButtonRewards.SetActive(false);
        }
        else if (p_hasRewards)
        {
            m_goNextButton.SetActive(false);
            m_goNextButtonUpgrade.SetActive(false);
            m_goNextButtonRewards.SetActive(true);
        }
        else
        {
            m_goNextButton.SetActive(true);
            m_goNextButtonUpgrade.SetActive(false);
            m_goNextButtonRewards.SetActive(false);
        }
    }

    public void SetTitle(string p_key)
    {
        m_txtTitle.text = TextLocalization.Localize(p_key);
    }

    public void SetCar(string p_carId)
    {
        CarModel rewardCar = RRApplication.Instance.Resources.CarModelList.GetNamedModel(p_carId);

        // The label key is the model's ItemName followed by "_name".
        m_txtCar.text = TextLocalization.Localize(string.Format("{0}_name", rewardCar.ItemName));
        GameObject carModel = GameObject.Instantiate(rewardCar.ModelPrefab, m_rewardCarTransform, false);
        // Puts the model on the Ignore Raycast layer, which physics raycasts skip by default.
        TransformUtils.ChangeLayersRecursively(carModel.transform, LayerMask.NameToLayer("Ignore Raycast"));

        // The camera is searched for under the reward transform's parent, inactive objects
        // included, and it gets the same local offset for every car.
        Camera rewardCarCamera = m_rewardCarTransform.parent.GetComponentInChildren<Camera>(true);
        rewardCarCamera.transform.localPosition = new Vector3(0.25f, 1.75f, -6.51f);

        // A child named "shadow" is optional; without it, or without its MeshRenderer, the prefab
        // keeps its own shadow material.
        Transform shadowTransform = carModel.transform.Find("shadow");
        if (shadowTransform != null)
        {
            MeshRenderer shadowMeshRenderer = shadowTransform.GetComponent<MeshRenderer>();
            if (shadowMeshRenderer != null)
            {
                shadowMeshRenderer.sharedMaterial = m_rewardShadowMaterial;
            }
        }
    }
}
