using System;
using System.Collections.Generic;
using Branevia.hcapi;
using Branevia.hcapi.services;
using Branevia.HorizonChase.UINavigation.UIAction;
using Branevia.Utilities;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.player.race;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A race button of the race selection: shows the race's name and best result, and selects the race
/// when clicked. Bonus races have their own panel.
/// </summary>
public class RaceComponent : MonoBehaviour, IMapRaceComponent<RaceSelectionComponent>
{
    private const string c_minimapPointName = "minimap_point";
    private const string c_finishLineName = "minimap_finish_line";

    [SerializeField]
    private UINavControl m_navControl;
    [SerializeField]
    private RectTransform m_raceButton;
    [SerializeField]
    private FacebookInformation m_facebookInfo;
    [SerializeField]
    private Text m_name;
    [SerializeField]
    private BestInformation m_bestInfo;

    private RaceSelectionComponent m_selection;
    private Race m_selectedRace;
    private List<FacebookScoreComponent> m_friendRows = new List<FacebookScoreComponent>();

    public virtual Race race
    {
        get { return m_selectedRace; }
    }

    public virtual UINavControl NavControl
    {
        get { return m_navControl; }
    }

    protected virtual FacebookInformation FacebookInfo
    {
        get { return m_facebookInfo; }
    }

    /// <summary>
    /// The button's rect; its Toggle is the one toggled by ToggleRace.
    /// </summary>
    protected virtual RectTransform RaceButton
    {
        get { return m_raceButton; }
    }

    public virtual void Initialize(RaceSelectionComponent p_owner)
    {
        m_selection = p_owner;
    }

    public virtual void SetupRace(Race p_race)
    {
        m_selectedRace = p_race;
        if (m_name != null)
        {
            m_name.text = TextLocalization.Localize(p_race.ItemName);
        }

        PlayerRace playerRace = PlayerItemContainer.Instance.GetPlayerItemByTypeId<PlayerRace>(p_race.ItemId);
        if (m_bestInfo != null)
        {
            m_bestInfo.SetBestInformation(playerRace != null ? playerRace.BestPosition : 0, playerRace != null ? playerRace.BestTime : 0);
        }

        // Only a race the profile holds, one the player has reached, can be picked.
        Toggle toggle = RaceButton != null ? RaceButton.GetComponent<Toggle>() : null;
        if (toggle != null)
        {
            toggle.interactable = playerRace != null;
        }

        SetupFacebookLeaderboard();
    }

    /// <summary>
    /// Called by the race button: the race becomes the one to play, once the player has reached it.
    /// </summary>
    public void OnRaceClick()
    {
        if (m_selection != null && race != null && PlayerItemContainer.Instance.HasPlayerItem(race.ItemId))
        {
            m_selection.OnSelectRace(race);
        }
    }

    /// <summary>
    /// Puts the button's toggle in the group and switches it on.
    /// </summary>
    public void ToggleRace(ToggleGroup p_group)
    {
        Toggle toggle = RaceButton != null ? RaceButton.GetComponent<Toggle>() : null;
        if (toggle == null)
        {
            return;
        }

        toggle.group = p_group;
        toggle.isOn = true;
    }

    /// <summary>
    /// Lays the track's minimap out under the parent: one marker with the texture per point, turned
    /// by the rotation, and the finish line marker at its share of the track.
    /// </summary>
    protected void SetupTrackRenderer(RectTransform p_parent, List<Vector2> p_points, Texture p_texture, float p_rotation, float p_distance, float p_finishLinePercentage)
    {
        if (p_parent == null)
        {
            return;
        }

        for (int i = p_parent.childCount - 1; i >= 0; i--)
        {
            Transform child = p_parent.GetChild(i);
            if (child.name == c_minimapPointName || child.name == c_finishLineName)
            {
                Destroy(child.gameObject);
            }
        }

        p_parent.localRotation = Quaternion.Euler(0f, 0f, p_rotation);
        if (p_points == null || p_points.Count == 0 || p_distance <= 0f)
        {
            return;
        }

        for (int i = 0; i < p_points.Count; i++)
        {
            AddMinimapMarker(p_parent, c_minimapPointName, p_points[i], p_texture);
        }

        int finishIndex = Mathf.Clamp(Mathf.FloorToInt(p_finishLinePercentage * p_points.Count), 0, p_points.Count - 1);
        AddMinimapMarker(p_parent, c_finishLineName, p_points[finishIndex], p_texture);
    }

    private static void AddMinimapMarker(RectTransform p_parent, string p_name, Vector2 p_position, Texture p_texture)
    {
        GameObject marker = new GameObject(p_name);
        marker.transform.SetParent(p_parent, false);
        marker.transform.localPosition = new Vector3(p_position.x, p_position.y, 0f);
        marker.AddComponent<RawImage>().texture = p_texture;
    }

    /// <summary>
    /// Shows the player's own row and the friends' times while logged in to Facebook, the connect button
    /// otherwise.
    /// </summary>
    protected void SetupFacebookLeaderboard()
    {
        FacebookInformation info = FacebookInfo;
        if (info == null)
        {
            return;
        }

        bool isLoggedIn = FacebookManager.Instance.IsLoggedIn;
        if (info.Leaderboard != null)
        {
            info.Leaderboard.SetActive(isLoggedIn);
        }
        if (info.ConnectButton != null)
        {
            info.ConnectButton.SetActive(!isLoggedIn);
        }

        if (isLoggedIn)
        {
            if (info.PlayerName != null)
            {
                info.PlayerName.text = FacebookManager.Instance.GetPlayerName();
            }
            if (info.PlayerScore != null)
            {
                FacebookManager.Instance.GetPlayerPicture(info.PlayerScore);
            }

            // The friends' times follow once the friend list is there.
            FacebookManager.Instance.OnFriendlistFetched -= ShowFriendsTimes;
            if (FacebookManager.Instance.FriendIds != null)
            {
                ShowFriendsTimes();
            }
            else
            {
                FacebookManager.Instance.OnFriendlistFetched += ShowFriendsTimes;
            }
        }
    }

    private void ShowFriendsTimes()
    {
        CoroutineTools.Invoke(() => HorizonChaseServices.getScores(GoogleCloudSettingsProvider.Settings, race.ItemId, ShowFriendsTimes));
    }

    /// <summary>
    /// Lists the friends among the race's scores, best first: a row each, copied from the friends' row, with
    /// the friend's name, time and picture.
    /// </summary>
    private void ShowFriendsTimes(JsonData p_scores)
    {
        FacebookInformation info = FacebookInfo;
        m_friendRows.ForEach(p_row => Destroy(p_row.gameObject));
        m_friendRows.Clear();
        List<string> friends = new List<string>(FacebookManager.Instance.FriendIds ?? new string[0]);
        for (int i = 0; p_scores != null && info.FriendScore != null && i < p_scores.Count; i++)
        {
            string friendId = p_scores[i]["fbid"].ToString();
            if (friends.Contains(friendId))
            {
                FacebookScoreComponent row = Instantiate(info.FriendScore, info.FriendScore.transform.parent);
                row.gameObject.name = "Friend" + (m_friendRows.Count + 1);
                row.gameObject.SetActive(true);
                row.SetScore(FacebookManager.Instance.GetUserName(friendId), long.Parse(p_scores[i]["time"].ToString()));
                FacebookManager.Instance.GetUserPicture(friendId, row);
                m_friendRows.Add(row);
            }
        }
    }

    /// <summary>
    /// The best place and time on a race, and whether that place qualifies.
    /// </summary>
    [Serializable]
    public class BestInformation
    {
        public Text Position;
        public Text Time;
        public GameObject QualifiedFlag;

        /// <summary>
        /// The worst place that still counts as qualified.
        /// </summary>
        protected virtual int QualificationPosition
        {
            get { return PlayerItemValidator.MIN_RACE_POSITION_REQUIREMENT; }
        }

        /// <summary>
        /// A position of 0 means never finished and a time under 0.01 means none; both show dashes.
        /// </summary>
        public void SetBestInformation(int p_position, double p_time)
        {
            if (Position != null)
            {
                Position.text = p_position > 0 ? p_position.ToString() : "-";
            }
            if (Time != null)
            {
                Time.text = p_time >= 0.01 ? TimeSpan.FromSeconds(p_time).ToString(@"mm\:ss\.ff") : "--:--.--";
            }
            if (QualifiedFlag != null)
            {
                QualifiedFlag.SetActive(p_position > 0 && p_position <= QualificationPosition);
            }
        }
    }
}
