/*
 * Shows Target only while the toggle is on and the Facebook manager reports a logged-in user;
 * otherwise Target is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceToggleHelper : MonoBehaviour
{
    public GameObject Target;
    Toggle m_toggle;

    void Awake()
    {
        m_toggle = gameObject.GetComponent<Toggle>();
    }


    public void OnToggle()
    {
        if (FacebookManager.Instance.IsLoggedIn)
            Target.SetActive(m_toggle.isOn);
        else
            Target.SetActive(false);


    }
}
