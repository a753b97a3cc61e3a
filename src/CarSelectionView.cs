/*
 * Builds a horizontal carousel of 3D car models for choosing a car and keeps the screen in step
 * with whichever car is centred. Start calls SetupCars, which filters and orders the models,
 * spaces one wrapper object per car along the scroll content and registers each car with the
 * ScrollRectSnap before snapping to a remembered car. The snap then drives OnSnapChange, which
 * updates title, description, stats, arrows and the stored choice. OnSnapChange and OnSnapClick
 * share m_lastCarSelectedWasValid so that the locked-car triggers fire once per change between
 * owned and locked cars.
 */
using com.branevia.platform;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CarSelectionView : MonoBehaviour
{
    public CarModelDataList CarList;

    [SerializeField] private RectTransform m_carsParent;
    [SerializeField] private ScrollRect m_carScrollRect;
    [SerializeField] private GameObject m_carBlockedGO;
    [SerializeField] private float m_carDistance = 1000;

    private ScrollRectSnap m_snap;

    private CarModelDataList m_carList;
    private List<CarModel> m_orderedCars;

    [SerializeField] private Text m_title;
    [SerializeField] private Text m_description;
    [SerializeField] private TextLocalize m_selectTrack;

    [SerializeField] private EventTrigger m_callInDisabledCar;
    [SerializeField] private EventTrigger m_callOutDisabledCar;
    [SerializeField] private GameObject m_goArrowLeft;
    [SerializeField] private GameObject m_goArrowRight;


    [SerializeField] private CarStatsComponent m_carStatsComponent;

    private EventTrigger m_arrowLeftTrigger;
    private EventTrigger m_arrowRightTrigger;

    private bool m_lastCarSelectedWasValid = true;

    List<CarModel> m_extraCars = new List<CarModel>();

    #region Unity Methods

    private void Awake()
    {
        // Works on a copy of the CarList asset, so anything read or changed at runtime stays off
        // the shared asset.
        m_carList = Instantiate<CarModelDataList>(CarList);
        m_arrowLeftTrigger = m_goArrowLeft.GetComponentInChildren<EventTrigger>();
        m_arrowRightTrigger = m_goArrowRight.GetComponentInChildren<EventTrigger>();
    }

    private void Start()
    {
        SetupCars();
    }

    #endregion

    /// <summary>
    /// Rebuilds the carousel from scratch. It can run again because old children are destroyed and
    /// the snap targets are cleared before new ones are added.
    /// </summary>
    private void SetupCars()
    {
        for (int i = m_carsParent.childCount - 1; i >= 0; i--)
        {
            Destroy(m_carsParent.GetChild(i).gameObject);
        }

        //Detach the children, so the ones being destroyed are no longer part of the hierarchy.
        m_carsParent.DetachChildren();

        m_snap = m_carScrollRect.GetComponent<ScrollRectSnap>();
        m_snap.SnapTargets.Clear();

        List<CarModel> models = new List<CarModel>();
        m_carList.CarModels.ForEach(model => models.Add(model));
        // Ignored models stay only if the player already owns them; every other model is kept
        // whether owned or not.
        models.RemoveAll(m => m_carList.IgnoredCarModelIds.Contains(m.ItemId) && !PlayerItemContainer.Instance.HasPlayerItem(m.ItemId));
        
        // Cars sit m_carDistance apart, so the content spans the gaps between them. With 4 cars
        // and 1000 units this gives 3000.
        float snapScrollRectWidth = (models.Count - 1) * m_carDistance;
        m_carScrollRect.content.sizeDelta = new Vector2(snapScrollRectWidth, 0);

        // Centres the row on the content: with a width of 3000 the cars land at -1500, -500, 500
        // and 1500.
        float firstCarPosition = -snapScrollRectWidth / 2.0f;
        var carPosition = new Vector3(firstCarPosition, 0, 0);
        Vector3 carRotation = new Vector3(0, 135, 0);
        Vector3 carScale = new Vector3(200, 200, 200);
        Vector3 carDistance = new Vector3(m_carDistance, 0, 0);

        Quaternion carRot = Quaternion.Euler(carRotation);

        m_orderedCars = OrderCarList(models);
        for (int i = 0; i < m_orderedCars.Count; ++i)
        {
            //Create empty game object to be the parent of the car. 
            GameObject go = new GameObject(string.Format("car_{0:00}", i));
            go.transform.SetParent(m_carsParent, false);
            go.transform.localPosition = carPosition;
            go.transform.localRotation = carRot;
            go.transform.localScale = carScale;

            //Instantiate car as a child of the empty game object.
            GameObject carObject = Instantiate(m_orderedCars[i].ModelPrefab, Vector3.zero, Quaternion.identity);
            carObject.transform.SetParent(go.transform, false);

            //Set car animation based on player having item or not.
            Animation anim = carObject.GetComponent<Animation>();
            bool hasCar = PlayerItemContainer.Instance.HasPlayerItem(m_orderedCars[i].ItemId);
            anim.clip = hasCar ? anim.GetClip("select_car") : anim.GetClip("select_car_disabled");
            anim.playAutomatically = true;
            anim.Play(anim.clip.name, PlayMode.StopAll);
            anim.enabled = false;
            anim.enabled = true;

            // Moves the whole car hierarchy to the built-in Ignore Raycast layer, so physics
            // raycasts pass through the models.
            TransformUtils.ChangeLayersRecursively(go.transform, LayerMask.NameToLayer("Ignore Raycast"));

            //Add new snap target for the car.
            ScrollRectSnap.SnapTarget snapTarget = new ScrollRectSnap.SnapTarget();
            snapTarget.Content = carObject.transform;
            // Instantiate names the car after its prefab plus "(Clone)". The snap lookups below
            // and the Split in OnSnapChange depend on that suffix, so a car is found by id only
            // when its prefab is named after its item id.
            snapTarget.Name = carObject.name;
            // Negated so the content moves the opposite way and brings this car to the centre. The
            // car at -1500 gets a target of 1500.
            snapTarget.Position = -carPosition;
            m_snap.AddSnapTarget(snapTarget);

            carPosition += carDistance;
        }
        m_snap.SortSnapTargets();

        // Snap to the last chosen car, otherwise to the stored car, otherwise to the first one.
        string lastChosenCarId = UserProfilePersistence.Instance.GetLastChosenCar();
        string staticDataCarId = StaticData.CarId;
        if (!string.IsNullOrEmpty(lastChosenCarId))
        {
            m_snap.InstantSnapTo(lastChosenCarId + "(Clone)");
        }
        else if (!string.IsNullOrEmpty(staticDataCarId))
        {
            m_snap.InstantSnapTo(staticDataCarId + "(Clone)");
        }
        else
        {
            m_snap.InstantSnapTo(0);
        }
    }

    /// <summary>
    /// Returns owned cars first, then owned cars from the ignored list, then unowned cars, each
    /// group keeping its input order. Example: A owned, B owned and ignored, C unowned, D owned
    /// gives A, D, B, C.
    /// </summary>
    private List<CarModel> OrderCarList(List<CarModel> p_models)
    {
        List<CarModel> orderedCars = new List<CarModel>();
        for (var i = 0; i < p_models.Count; i++)
        {
            if (PlayerItemContainer.Instance.HasPlayerItem(p_models[i].ItemId))
            {
                orderedCars.Add(p_models[i]);
            }
        }

        // m_extraCars is a reused field, so it is cleared here before the owned ignored cars are
        // collected again.
        m_extraCars.Clear();
        for (var i = 0; i < orderedCars.Count; i++)
        {
            if (m_carList.IgnoredCarModelIds.Contains(orderedCars[i].ItemId))
            {
                m_extraCars.Add(orderedCars[i]);
                // The post-decrement keeps i on the element that shifted into the removed slot, so
                // no car is skipped.
                orderedCars.RemoveAt(i--);
            }
        }

        for (var i = 0; i < m_extraCars.Count; i++)
        {
            orderedCars.Add(m_extraCars[i]);
        }

        for (var i = 0; i < p_models.Count; i++)
        {
            if (!PlayerItemContainer.Instance.HasPlayerItem(p_models[i].ItemId))
            {
                orderedCars.Add(p_models[i]);
            }
        }
        return orderedCars;
    }

    public void OnEnable()
    {
        m_selectTrack.key = "select_car";
        m_selectTrack.OnLocalize();
        string lastChosenCarId = UserProfilePersistence.Instance.GetLastChosenCar();
        // Shows the blocked overlay when no car is stored as chosen. OnSnapChange stores null
        // whenever a locked car is centred.
        m_carBlockedGO.SetActive(string.IsNullOrEmpty(lastChosenCarId));
    }

    public void OnDisable()
    {
        m_selectTrack.key = "select_track";
        m_selectTrack.OnLocalize();
    }

    public void OnSnapChange(ScrollRectSnap.SnapTarget p_old, ScrollRectSnap.SnapTarget p_new)
    {
        // Takes the text before the first "(" of the snap target name, so "carA(Clone)" gives
        // "carA".
        var carId = p_new.Name.Split('(')[0];
        int snapTargetIndex = m_snap.GetSnapTargetIndex(p_new.Name);
        m_goArrowLeft.SetActive(snapTargetIndex > 0);
        // Each arrow is hidden at its end of the row. With a single car both are hidden.
        m_goArrowRight.SetActive(snapTargetIndex < m_snap.SnapTargets.Count - 1);

        if (PlayerItemContainer.Instance.HasPlayerItem(carId))
        {
            m_title.text = TextLocalization.Localize(string.Format("{0}_name", carId));
            m_description.text = TextLocalization.Localize(string.Format("{0}_description", carId));
            m_carStatsComponent.OnCarModelChange(carId);
            UserProfilePersistence.Instance.SetLastChosenCar(carId);
            if (!m_lastCarSelectedWasValid)
            {
                // Fires only when coming from a locked car, so the locked-car call-out plays once
                // per change.
                m_callOutDisabledCar.OnPointerClick(null);
            }
            m_lastCarSelectedWasValid = true;
        }
        else
        {
            if (m_lastCarSelectedWasValid)
            {
                m_callInDisabledCar.OnPointerClick(null);
            }
            m_lastCarSelectedWasValid = false;
            // A locked car clears the stored choice, yet its id still goes into StaticData.CarId
            // below.
            UserProfilePersistence.Instance.SetLastChosenCar(null);
        }
        StaticData.CarId = carId;
    }

    public void OnSnapClick()
    {
        // Uses the snap index on m_orderedCars, so the sorted snap targets must stay in the same
        // order as that list.
        int i = m_snap.GetCurrentSnapTargetIndex();
        var carId = m_orderedCars[i].ItemId;

        if (!PlayerItemContainer.Instance.HasPlayerItem(carId))
        {
            if (m_lastCarSelectedWasValid)
            {
                m_callInDisabledCar.OnPointerClick(null);
                m_lastCarSelectedWasValid = false;
            }
        }
        else
        {
            if (!m_lastCarSelectedWasValid)
            {
                m_callOutDisabledCar.OnPointerClick(null);
                m_lastCarSelectedWasValid = true;
            }
        }
    }

    public void TriggerArrowLeft()
    {
        // Sends the arrow's click with null event data, so its EventTrigger callbacks run as if
        // the arrow had been pressed.
        m_arrowLeftTrigger.OnPointerClick(null);
    }

    public void TriggerArrowRight()
    {
        m_arrowRightTrigger.OnPointerClick(null);
    }
}
