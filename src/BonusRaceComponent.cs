/*
 * Fills one bonus race card from a Race. First the owner selection is told about the race. Then
 * the BonusRaceInformation widgets get a fixed contract title and description, weather from the
 * cached map UI data, laps and distance, and the player's best result. The card also gets the
 * city's prize car picture, the minimap and the Facebook leaderboard. Initialize must run before
 * SetupRace, because SetupRace calls back into the stored owner. The minimap texture and the car
 * image come from their own serialized fields; everything else comes from m_info.
 */
using System;
using Branevia.HorizonChase.UINavigation;
using UIAction = Branevia.HorizonChase.UINavigation.UIAction;
using com.branevia.retroracers.model.item.game.city;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.game.race.ui;
using UnityEngine;
using UnityEngine.UI;

public class BonusRaceComponent : RaceComponent
{
    [SerializeField]
    protected Texture m_minimapTexture;

    [SerializeField]
    protected BonusRaceInformation m_info;

    /// <summary>
    /// Set by Initialize and null until then, while SetupRace dereferences it.
    /// </summary>
    protected RaceSelectionComponent m_owner;
    protected Race m_race;
    [SerializeField]
    protected RawImage m_carImage;

    #region RaceComponent

    public override Race race
    {
        get { return m_race; }
    }

    public override UIAction.UINavControl NavControl
    {
        get { return m_info.NavControl; }
    }

    protected override FacebookInformation FacebookInfo
    {
        get { return m_info.FacebookInfo; }
    }

    protected override RectTransform RaceButton
    {
        get { return m_info.Parent; }
    }

    public override void Initialize(RaceSelectionComponent p_owner)
    {
        m_owner = p_owner;
    }

    public override void SetupRace(Race p_race)
    {
        // Without a parent rect the card is left as it was, including the race stored last time.
        if (m_info.Parent == null)
        {
            return;
        }

        m_race = p_race;
        // This is null when the player has no record for this race; in that case the best result
        // widget keeps whatever it showed before.
        com.branevia.retroracers.model.item.player.race.PlayerRace playerRace = PlayerItemContainer.Instance.GetPlayerItemByTypeId<com.branevia.retroracers.model.item.player.race.PlayerRace>(m_race.ItemId);
        m_owner.OnSelectRace(p_race);

        // UI Animation Data
        RaceUIData data = RRMap.GetCachedUIData(p_race.ItemId);

        // Notification
        // The new-race flag is always shown for bonus races.
        m_info.NewRaceFlag.gameObject.SetActive(true);

        // Description
        m_info.Description.SetDescription(TextLocalization.Localize("contract_race"),
                TextLocalization.Localize("contract_race_description"));

        // Conditions
        m_info.Conditions.SetConditions(RaceConditionsMapping.GetWeather(data.EnvironmentAnimation));

        // Race Laps
        m_info.RaceInfo.SetRaceInformation(p_race.NumberOfLaps, p_race.RaceDistance);

        // Best Position and Time
        if (playerRace != null)
        {
            m_info.BestResultInfo.SetBestInformation(playerRace.BestPosition, playerRace.BestTime);
        }

        // The prize car belongs to the city, not the race, so every race in one city shows the
        // same car picture.
        string prizeCarId = GameItemContainer.Instance.GetGameItem<City>(p_race.CityId).PrizeCar;

        // set car image
        if (m_carImage != null)
        {
            // Loads car_previews/<prizeCarId> from a Resources folder. A missing asset, or one
            // that is not a texture, gives null and leaves the RawImage without a texture.
            Texture itemCarPic = Resources.Load(String.Format("car_previews/{0}", prizeCarId)) as Texture;
            m_carImage.texture = itemCarPic;
        }

        // Minimap
        SetupTrackRenderer(m_info.TrackParent, p_race.MinimapPoints, m_minimapTexture,
            p_race.MinimapRotation, p_race.RaceDistance, p_race.FinishLinePercentage);

        // setup Facebook leaderboard
        SetupFacebookLeaderboard();
    }

    #endregion RaceComponent

    #region Structs

    [Serializable]
    protected struct RaceDescription
    {
        public Text Title;
        public Text Description;

        public void SetDescription(string p_title, string p_description)
        {
            Title.text = p_title;
            Description.text = p_description;
        }
    }

    /// <summary>
    /// Overrides the base qualification position with third place for bonus races.
    /// </summary>
    [Serializable]
    protected class BonusBestInformation : RaceComponent.BestInformation
    {
        protected override int QualificationPosition
        {
            get { return 3; }
        }
    }

    /// <summary>
    /// Serialized per card. Parent also serves as the RaceButton rect, and it decides whether
    /// SetupRace does anything.
    /// </summary>
    [Serializable]
    protected struct BonusRaceInformation
    {
        public RectTransform Parent;
        public RectTransform NewRaceFlag;
        public RectTransform TrackParent;
        public UIAction.UINavControl NavControl;
        public RaceDescription Description;
        public ConditionIcons Conditions;
        public RaceInformation RaceInfo;
        public BonusPrizeInformation BonusPrizeInfo;
        public BonusBestInformation BestResultInfo;
        public FacebookInformation FacebookInfo;
    }

    #endregion Structs
}
