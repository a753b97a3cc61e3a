/*
 * Hides both unlock popups at start and, only when an RRMap instance exists, picks the discounted
 * popup and its event. ActivateUnlockPopUp shows the chosen popup and fires that event, and does
 * nothing if none was picked.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnlockPopUpController : MonoBehaviour 
{
		
	public GameObject UnlockPopUpDiscounted;
	public GameObject UnlockPopUpFullAndBundle;

	private GameObject m_activePopup;

	public UnityEvent eventToTriggerDiscountedPopUp;
	public UnityEvent eventToTriggerFullPopUp;

	private UnityEvent m_eventToTrigger;

	// Use this for initialization
	void Start () {
		UnlockPopUpDiscounted.SetActive(false);
		UnlockPopUpFullAndBundle.SetActive(false);

		if (RRMap.Instance != null) {
			m_activePopup = UnlockPopUpDiscounted;
			m_eventToTrigger = eventToTriggerDiscountedPopUp;
		}

	}
		
	public void ActivateUnlockPopUp(){
		if (m_activePopup != null) {
			m_activePopup.SetActive (true);
			m_eventToTrigger.Invoke (); //trigger specific event for the popupscreen
		}
	}

}
