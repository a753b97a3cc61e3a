/*
 * Builds the world map scene in code: root objects for the intro, the UI initializer, events,
 * localization and audio, then a canvas holding RRMap and RRScene. Under the canvas it builds the
 * F2P manager, the HUD, the cup pages of city buttons, the race and car selection, the modal and
 * the menus. Objects under the map are made with New, their references are wired by field name,
 * and only then does Player.Fill run over every component beneath the map. The race and car
 * selections take turns: the tracks' Next hides the tracks and shows the cars, and the car
 * selection's Back reverses that. Nav contexts are made through Context, which sets their private
 * fields and points cancel at a back button's EventTrigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using com.branevia.retroracers.menu.map;
using com.branevia.retroracers.model.item.game.cup;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.game.race.ui;
using com.branevia.retroracers.model.item.game.upgrade;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The world map: the cups' pages of city buttons with the map's title, tokens and HUD, the race selection of a
        /// city, the car selection with its stats, and the modal pop-ups; then its menus. RRMap and RRScene sit on the
        /// canvas, so the parts they look for (the nav manager, F2P, special events) are found under it.
        /// </summary>
        private static void Map()
        {
            SceneStart intro = Add("Intro", null, typeof(SceneStart)).GetComponent<SceneStart>();
            UIInitializer initializer = Add("UIInitializer", null, typeof(UIInitializer)).GetComponent<UIInitializer>();
            Add("EventSystem", null, typeof(EventSystem));
            Add("Localization", null, typeof(LocalizationInitializer));
            Add("Audio", null, typeof(AudioManager));
            GameObject canvas = Add("Canvas", null, typeof(RRMap), typeof(RRScene));
            foreach (Race race in GameItemContainer.Instance.GetItemsOfType<Race>())
            {
                // A race with ItemId x loads RaceUIData/x_ui. Races without such an asset are left
                // out of the cache.
                RaceUIData data = Resources.Load<RaceUIData>("RaceUIData/" + race.ItemId + "_ui");
                if (data != null)
                {
                    canvas.GetComponent<RRMap>().RaceUIDataCache.Add(data);
                }
            }
            // The purchase's free cities; the purchase pop-up (menus) wires its m_callTrigger and the cities' Unlock buttons.
            Component f2p = Add("F2P", canvas.transform, typeof(RRMap).Assembly.GetType("F2PManager")).GetComponents<Component>().Last();
            Wire(f2p, "m_freeCities", FreeCities());

            // The HUD buttons call MapHudView directly, and the same three are listed as the map's
            // menu controls further down.
            Transform hud = Add("Hud", canvas.transform, typeof(MapHudView)).transform;
            Text tokens = AddText("Tokens", hud, string.Empty);
            GameObject achievements = NavButton("Achievements", hud, hud.GetComponent<MapHudView>().ShowAchievements);
            GameObject leaderboards = NavButton("Leaderboards", hud, hud.GetComponent<MapHudView>().ShowLeaderboards);
            GameObject quests = NavButton("Quests", hud, hud.GetComponent<MapHudView>().ShowQuests);

            // From here on, objects are made with New and are filled only by the loop over the
            // map's children, after all their wiring is done.
            Transform map = New("WorldMap", canvas.transform).transform;
            Transform title = New("CupTitle", map, typeof(Animation), typeof(UIAnimationComponent)).transform;
            title.GetComponent<Animation>().AddClip(new AnimationClip("title_in", 0.3f), "title_in");
            Transform blocked = New("CupLocked", map, typeof(Animation), typeof(UIAnimationComponent)).transform;
            blocked.GetComponent<Animation>().AddClip(new AnimationClip("pop_up_in", 0.3f), "pop_up_in");
            MenuLabel("Label", blocked, "tokens_to_unlock");
            // The locked-cup pop-up stays hidden until the view shows it.
            blocked.gameObject.SetActive(false);
            Animator animator = New("Transition", map, typeof(Animator), typeof(MapTransitionAnimatorEventListener)).GetComponent<Animator>();
            animator.AddTriggerClip("Animated Transition", new AnimationClip("cup_transition", 1f), "FinishedTransition");

            GameObject cups = New("Cups", map, typeof(RectTransform), typeof(ScrollRect), typeof(ScrollRectSnap), typeof(CityButtonActivator));
            ScrollRectSnap snap = cups.GetComponent<ScrollRectSnap>();
            Transform content = New("Content", cups.transform, typeof(RectTransform)).transform;
            cups.GetComponent<ScrollRect>().content = (RectTransform)content;
            List<Cup> validCups = GameItemContainer.Instance.GetValidCups();
            // Each valid cup becomes a page. Its snap target sits 1000 units further left per
            // index, so the third cup (i = 2) is at x = -2000.
            for (int i = 0; i < validCups.Count; i++)
            {
                Transform cup = New(validCups[i].ItemId, content, typeof(CupComponent)).transform;
                cup.GetComponent<CupComponent>().m_cupId = validCups[i].ItemId;
                // The city's index within its cup, starting at zero, becomes its CityNumber.
                for (int j = 0; j < validCups[i].CityIds.Count; j++)
                {
                    CityButton(cup, validCups[i].CityIds[j], j);
                }
                snap.AddSnapTarget(new ScrollRectSnap.SnapTarget { Content = cup, Name = cup.name, Position = new Vector3(-1000f * i, 0f, 0f) });
            }

            WorldMapView view = map.gameObject.AddComponent<WorldMapView>();
            Wire(view, "m_goTitle", title.gameObject);
            Wire(view, "m_uiTitle", title.GetComponent<UIAnimationComponent>());
            Wire(view, "m_title", AddText("Title", title, string.Empty));
            Wire(view, "m_completion", AddText("Completion", title, string.Empty));
            Wire(view, "m_tokenCount", tokens);
            Wire(view, "m_goPopUpBlocked", blocked.gameObject);
            Wire(view, "m_uiPopUpBlocked", blocked.GetComponent<UIAnimationComponent>());
            Wire(view, "m_txtTokensToUnlockCup", AddText("Tokens", blocked, string.Empty));
            Wire(view, "m_mapAnimator", animator);
            Wire(view, "m_snap", snap);
            Wire(view, "m_buttonActivator", cups.GetComponent<CityButtonActivator>());
            // GetComponent<UINavAction> finds the UINavMapPrevCupAction added through NavButton's
            // extra types. The action and the view are then wired to each other.
            UINavAction previous = NavButton("PreviousCup", map, () => snap.SnapLeftCheck(), typeof(UINavMapPrevCupAction)).GetComponent<UINavAction>();
            UINavAction next = NavButton("NextCup", map, () => snap.SnapRightCheck(), typeof(UINavMapNextCupAction)).GetComponent<UINavAction>();
            Wire(previous, "m_mapView", view);
            Wire(next, "m_mapView", view);
            Wire(view, "m_prevCupAction", previous);
            Wire(view, "m_nextCupAction", next);
            // One menu row holds the HUD's three buttons in screen order.
            Wire(view, "m_menuControlTable", new List<WorldMapView.NavControlRow> { new WorldMapView.NavControlRow { m_value = new List<UINavControl> { achievements.GetComponent<UINavControl>(), leaderboards.GetComponent<UINavControl>(), quests.GetComponent<UINavControl>() } } });
            // The nav context is a UINavContextTable, found by name in the nav assembly. Only its
            // id is set here, unlike the contexts built by Context.
            UINavContext mapContext = New("NavContext", map, typeof(UINavContext).Assembly.GetType("Branevia.HorizonChase.UINavigation.Context.UINavContextTable")).GetComponent<UINavContext>();
            typeof(UINavContext).GetField("m_id", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(mapContext, UINavContextId.WorldMap);
            Wire(view, "m_mapNavContext", mapContext);
            GameObject selection = RaceSelection(map, view);
            Wire(view, "m_raceSelectionView", selection.GetComponent<RaceSelectionView>());
            // includeInactive is true, so the hidden race selection, car selection and pop-up are
            // filled too, along with the map object's own components.
            foreach (Transform part in map.GetComponentsInChildren<Transform>(true))
            {
                part.GetComponents<Component>().ToList().ForEach(Player.Fill);
            }
            // The UINavContextManager goes on the canvas itself, and it starts on the map's
            // context.
            Wire(canvas.GetComponent<RRScene>().gameObject.AddComponent<UINavContextManager>(), "m_initialContext", mapContext);
            // Both selections are left inactive when built, and the initializer is given them to
            // activate.
            initializer.ObjectsToActivate = new List<GameObject> { selection, selection.transform.Find("CarSelection").gameObject };
            // The cup page's exit and enter follow the activator's own handling of the snap (its listener comes first).
            intro.OnStart.AddListener(() => snap.OnSnapTargetChange.AddListener((p_old, p_new) =>
            {
                // The first snap has no previous page, so only OnSnapEnter runs.
                if (p_old != null)
                {
                    view.OnSnapExit(p_old);
                }
                view.OnSnapEnter(p_new);
            }));
            // The modal and the menus are built outside the map, so the loop above does not fill
            // them, and Modal fills its own components.
            Modal(canvas.transform);
            MapMenus(canvas.transform);
        }

        /// <summary>F2PManager's free list: the cities of the first cup, open without the full game.</summary>
        public static List<string> FreeCities()
        {
            // The first cup in GetItemsOfType order gives the free cities. ToList hands F2P a new
            // list rather than the cup's own.
            return GameItemContainer.Instance.GetItemsOfType<Cup>()[0].CityIds.ToList();
        }

        /// <summary>A city's button on its cup's page: name, races done, the button that opens its races, and the purchase's unlock button.</summary>
        private static void CityButton(Transform p_cup, string p_cityId, int p_number)
        {
            GameObject go = New(p_cityId, p_cup, typeof(CityButtonComponent));
            CityButtonComponent city = go.GetComponent<CityButtonComponent>();
            city.CityNumber = p_number;
            Wire(city, "m_names", new List<Text> { AddText("Name", go.transform, string.Empty) });
            Wire(city, "m_raceRatio", AddText("Races", go.transform, string.Empty));
            // The select button opens the city's races. Group hides it again, and all three race
            // layouts share this one button and its nav control.
            GameObject select = NavButton("city_button_select", go.transform, city.OnCityClick);
            select.SetActive(false);
            foreach (string layout in new[] { "m_threeRaces", "m_twoRaces", "m_bonusRaces" })
            {
                Wire(city, layout, Group(select, select.GetComponent<UINavControl>()));
            }
            // The unlock button gets no handler here.
            GameObject unlock = NavButton("Unlock", go.transform, null);
            unlock.SetActive(false);
            Wire(city, "m_f2pUnlockButton", unlock);
            Wire(city, "m_f2pUnlockControl", unlock.GetComponent<UINavControl>());
            GameObject lockedBonus = New("LockedBonus", go.transform);
            MenuLabel("Label", lockedBonus.transform, "tokens_to_unlock");
            Wire(city, "m_txtLockedBonusAmount", AddText("Tokens", lockedBonus.transform, string.Empty));
            lockedBonus.SetActive(false);
            // The locked-bonus layout shows the locked label and hides the select button.
            Wire(city, "m_lockedBonus", Group(lockedBonus, null, select));
            // Slice1 to Slice3 each become a group that shows one slice and has no nav control.
            Wire(city, "m_slices", Enumerable.Range(1, 3).Select(i => Group(New("Slice" + i, go.transform), null)).ToList());
        }

        /// <summary>Objects shown together (all hidden until then), hiding the others given.</summary>
        private static OnOffGroups Group(GameObject p_shown, UINavControl p_control, params GameObject[] p_hidden)
        {
            // Every shown object starts hidden, whatever its state was. An empty p_hidden gives an
            // empty deactivate list.
            p_shown.SetActive(false);
            return new OnOffGroups { NavControl = p_control, ActivateList = new List<GameObject> { p_shown }, DeactivateList = p_hidden.ToList() };
        }

        /// <summary>
        /// The race selection of a city: a group of race toggles per number of races (the tutorial's, a bonus city's and
        /// a special event's their own), back and next; next opens the car selection.
        /// </summary>
        private static GameObject RaceSelection(Transform p_map, WorldMapView p_view)
        {
            GameObject selection = New("RaceSelection", p_map, typeof(RaceSelectionView));
            TextLocalize header = New("Header", selection.transform, typeof(Text), typeof(TextLocalize)).GetComponent<TextLocalize>();
            header.key = "select_track";
            Transform tracks = New("Tracks", selection.transform).transform;
            // The car selection is built first so that Next's handler can show it, and it is
            // handed the tracks object so its Back can bring them back.
            GameObject car = CarSelection(selection.transform, p_view, header, tracks.gameObject);
            // Back has an EventTrigger, whose two entries hide the race selection and then hand
            // navigation back to the map.
            GameObject back = NavButton("Back", tracks, null, typeof(EventTrigger));
            Trigger(back, () => selection.SetActive(false), p_view.ActivateNavContext);
            // Next goes on only with a race of the open city chosen.
            GameObject next = NavButton("Next", tracks, () =>
            {
                // GetComponentsInChildren without includeInactive only sees races in active
                // groups, so the chosen race must belong to the group now shown.
                if (StaticData.Race != null && tracks.GetComponentsInChildren<RaceComponent>().Any(r => r.race == StaticData.Race))
                {
                    tracks.gameObject.SetActive(false);
                    car.SetActive(true);
                }
            });
            // This one list is shared by all five groups as their bottom controls.
            List<UINavControl> bottom = new List<UINavControl> { back.GetComponent<UINavControl>(), next.GetComponent<UINavControl>() };
            // The groups hold 3, 2, 1, 1 and 1 races. Tutorial and Event only differ by the flag
            // that is set on them.
            Wire(selection.GetComponent<RaceSelectionView>(), "m_trackGroups", new List<RaceSelectionComponent>
            {
                RaceGroup(tracks, "ThreeRaces", UINavContextId.RaceSelection, 3, bottom, back),
                RaceGroup(tracks, "TwoRaces", UINavContextId.RaceSelectionTwoRaces, 2, bottom, back),
                RaceGroup(tracks, "Bonus", UINavContextId.RaceSelectionBonus, 1, bottom, back, typeof(BonusRaceComponent)),
                RaceGroup(tracks, "Tutorial", UINavContextId.RaceSelectionTutorial, 1, bottom, back, null, "m_isTutorial"),
                RaceGroup(tracks, "Event", UINavContextId.RaceSelectionEvent, 1, bottom, back, null, "m_isSpecialEvent"),
            });
            selection.SetActive(false);
            return selection;
        }

        /// <summary>
        /// Builds one group of race toggles with its own nav context, whose cancel is the shared
        /// Back. A null p_race makes plain RaceComponents with their fields wired directly; any
        /// other type gets the bonus layout built through its nested m_info.
        /// </summary>
        private static RaceSelectionComponent RaceGroup(Transform p_tracks, string p_name, UINavContextId p_id, int p_races, List<UINavControl> p_bottom, GameObject p_back, Type p_race = null, string p_kind = null)
        {
            GameObject go = New(p_name, p_tracks, typeof(RaceSelectionComponent), typeof(ToggleGroup), typeof(UINavContext));
            RaceSelectionComponent group = go.GetComponent<RaceSelectionComponent>();
            Context(go, p_id, p_back);
            Wire(group, "m_navContext", go.GetComponent<UINavContext>());
            Wire(group, "m_bottomNavControls", p_bottom);
            if (p_kind != null)
            {
                // The field named by p_kind (m_isTutorial or m_isSpecialEvent) is set to true.
                Wire(group, p_kind, true);
            }
            for (int i = 1; i <= p_races; i++)
            {
                // GetComponent<RaceComponent> on the next line relies on the given type deriving
                // from RaceComponent.
                GameObject button = New("Race" + i, go.transform, typeof(RectTransform), p_race ?? typeof(RaceComponent), typeof(Toggle), typeof(UINavControl));
                RaceComponent race = button.GetComponent<RaceComponent>();
                // OnRaceClick runs only when a toggle turns on, not when it turns off.
                button.GetComponent<Toggle>().onValueChanged.AddListener(p_on => { if (p_on) race.OnRaceClick(); });
                Text name = AddText("Name", button.transform, string.Empty);
                // Bonus races use BonusBestInformation, a non-public nested type of
                // BonusRaceComponent, which is created by reflection and cast to the base
                // BestInformation.
                RaceComponent.BestInformation best = p_race == null ? new RaceComponent.BestInformation() : (RaceComponent.BestInformation)Activator.CreateInstance(typeof(BonusRaceComponent).GetNestedType("BonusBestInformation", System.Reflection.BindingFlags.NonPublic));
                best.Position = AddText("BestPosition", button.transform, string.Empty);
                best.Time = AddText("BestTime", button.transform, string.Empty);
                if (p_race == null)
                {
                    Wire(race, "m_navControl", button.GetComponent<UINavControl>());
                    Wire(race, "m_raceButton", button.transform);
                    Wire(race, "m_name", name);
                    Wire(race, "m_bestInfo", best);
                    Wire(race, "m_facebookInfo", FacebookInfo(button.transform));
                    // A plain race is done at this point. The rest of the loop body only builds
                    // the bonus race's info.
                    continue;
                }
                // The info and its Description are filled field by field and then wired back, the
                // description into the info and the info into m_info.
                object info = Nested(race, "m_info");
                Wire(info, "Parent", button.transform);
                Wire(info, "NavControl", button.GetComponent<UINavControl>());
                Wire(info, "NewRaceFlag", New("New", button.transform, typeof(RectTransform)).transform);
                Wire(info, "TrackParent", New("Minimap", button.transform, typeof(RectTransform)).transform);
                object description = Nested(info, "Description");
                Wire(description, "Title", name);
                Wire(description, "Description", AddText("Description", button.transform, string.Empty));
                Wire(info, "Description", description);
                Wire(info, "RaceInfo", new RaceInformation { Laps = AddText("Laps", button.transform, string.Empty), Distance = AddText("Distance", button.transform, string.Empty) });
                Wire(info, "BestResultInfo", best);
                Wire(info, "Conditions", new ConditionIcons());
                Wire(info, "BonusPrizeInfo", new BonusPrizeInformation());
                Wire(info, "FacebookInfo", FacebookInfo(button.transform));
                Wire(race, "m_info", info);
            }
            return group;
        }

        /// <summary>A race's Facebook leaderboard: the player's name and row, and the hidden friend's row that is copied for each friend's time.</summary>
        private static FacebookInformation FacebookInfo(Transform p_race)
        {
            Transform leaderboard = New("Leaderboard", p_race).transform;
            FacebookInformation info = new FacebookInformation { Leaderboard = leaderboard.gameObject, PlayerName = AddText("PlayerName", leaderboard, string.Empty) };
            // The null-coalescing assignment keeps the first row, Player, as PlayerScore, while
            // FriendScore ends up as the last row, Friend.
            foreach (string row in new[] { "Player", "Friend" })
            {
                FacebookScoreComponent score = New(row, leaderboard, typeof(FacebookScoreComponent), typeof(RawImage)).GetComponent<FacebookScoreComponent>();
                Wire(score, "m_name", AddText("Name", score.transform, string.Empty));
                Wire(score, "m_time", AddText("Time", score.transform, string.Empty));
                Wire(score, "m_picture", score.GetComponent<RawImage>());
                info.PlayerScore = info.PlayerScore ?? score;
                info.FriendScore = score;
            }
            info.FriendScore.gameObject.SetActive(false);
            return info;
        }

        /// <summary>The car selection: the garage's cars snapped one at a time, with their name, stats (the installed upgrades counted) and an upgrade's preview, and the race button.</summary>
        private static GameObject CarSelection(Transform p_selection, WorldMapView p_view, TextLocalize p_header, GameObject p_tracks)
        {
            GameObject prefabs = Add("CarModels", null);
            foreach (CarModel model in GameItemContainer.Instance.GetItemsOfType<CarModel>())
            {
                Animation animation = Add(model.ItemId, prefabs.transform, typeof(Animation)).GetComponent<Animation>();
                animation.AddClip(new AnimationClip("select_car", 1f), "select_car");
                animation.AddClip(new AnimationClip("select_car_disabled", 1f), "select_car_disabled");
                model.ModelPrefab = animation.gameObject;
            }
            prefabs.SetActive(false);

            GameObject go = New("CarSelection", p_selection, typeof(CarSelectionView), typeof(UINavContext));
            CarSelectionView view = go.GetComponent<CarSelectionView>();
            view.CarList = Resources.Load<CarModelDataList>("CarModelDataList");
            GameObject cars = New("Cars", go.transform, typeof(RectTransform), typeof(ScrollRect), typeof(ScrollRectSnap));
            Transform content = New("Content", cars.transform, typeof(RectTransform)).transform;
            cars.GetComponent<ScrollRect>().content = (RectTransform)content;
            ScrollRectSnap snap = cars.GetComponent<ScrollRectSnap>();
            // Each snap change is forwarded to the view, which tracks the car shown.
            snap.OnSnapTargetChange.AddListener(view.OnSnapChange);
            GameObject locked = New("Locked", go.transform);
            MenuLabel("Label", locked.transform, "locked");
            Wire(view, "m_carsParent", content);
            Wire(view, "m_carScrollRect", cars.GetComponent<ScrollRect>());
            Wire(view, "m_carBlockedGO", locked);
            Wire(view, "m_title", AddText("Name", go.transform, string.Empty));
            Wire(view, "m_description", AddText("Description", go.transform, string.Empty));
            Wire(view, "m_selectTrack", p_header);
            // Trigger returns the EventTrigger it filled, so the LockedIn and LockedOut triggers
            // are wired straight to the view, and they show or hide the locked label.
            Wire(view, "m_callInDisabledCar", Trigger(New("LockedIn", go.transform, typeof(EventTrigger)), () => locked.SetActive(true)));
            Wire(view, "m_callOutDisabledCar", Trigger(New("LockedOut", go.transform, typeof(EventTrigger)), () => locked.SetActive(false)));
            // Previous and Next carry an EventTrigger for their click entries and a nav action for
            // the pad's left and right.
            GameObject previous = NavButton("Previous", go.transform, null, typeof(EventTrigger), typeof(UINavCarSelPreviousAction));
            GameObject next = NavButton("Next", go.transform, null, typeof(EventTrigger), typeof(UINavCarSelNextAction));
            Trigger(previous, () => snap.SnapLeftCheck());
            Trigger(next, () => snap.SnapRightCheck());
            Wire(view, "m_goArrowLeft", previous);
            Wire(view, "m_goArrowRight", next);
            Wire(previous.GetComponent<UINavCarSelPreviousAction>(), "m_carSelView", view);
            Wire(next.GetComponent<UINavCarSelNextAction>(), "m_carSelView", view);

            CarStatsComponent stats = New("Stats", go.transform, typeof(CarStatsComponent)).GetComponent<CarStatsComponent>();
            // Each stat is a range per upgrade type, for example speed from 150 to 300.
            // Acceleration uses the MaxAccelerationCarStatsElement type.
            Wire(stats, "m_elements", new List<CarStatsElement>
            {
                Stat(stats.transform, "Acceleration", typeof(MaxAccelerationCarStatsElement), UpgradeType.ZeroToMaxSpeed, new Vector2(20f, 45f)),
                Stat(stats.transform, "Nitro", typeof(CarStatsElement), UpgradeType.MaxNitroSpeed, new Vector2(0f, 120f)),
                Stat(stats.transform, "Speed", typeof(CarStatsElement), UpgradeType.MaxSpeed, new Vector2(150f, 300f)),
                Stat(stats.transform, "Handling", typeof(CarStatsElement), UpgradeType.TurnStrength, new Vector2(0.5f, 1.5f)),
                Stat(stats.transform, "Fuel", typeof(CarStatsElement), UpgradeType.TankCapacity, new Vector2(80f, 140f)),
            });
            Wire(view, "m_carStatsComponent", stats);
            // The UpgradeManager is added under the hierarchy's root, which is the canvas.
            Add("UpgradeManager", p_selection.root, typeof(UpgradeManager));
            New("Upgrades", go.transform);
            foreach (Upgrade upgrade in GameItemContainer.Instance.GetItemsOfType<Upgrade>())
            {
                // The foreach variable is captured fresh on each pass, so each button passes its
                // own upgrade's id.
                Add(upgrade.ItemId, go.transform.Find("Upgrades"), typeof(Button)).GetComponent<Button>().onClick.AddListener(() => stats.OnUpgradeClick(upgrade.ItemId));
            }
            GameObject race = NavButton("Race", go.transform, p_view.OnRaceClick);
            GameObject back = NavButton("Back", go.transform, null, typeof(EventTrigger));
            // The entries hide the car selection and then show the tracks again, the reverse of
            // the tracks' Next.
            Trigger(back, () => go.SetActive(false), () => p_tracks.SetActive(true));
            // Race is the only nav control. Left and right go to the previous and next car
            // actions.
            UINavContext context = Context(go, UINavContextId.CarSelection, back);
            context.SetControls(new List<UINavControl> { race.GetComponent<UINavControl>() });
            context.DefaultActions.LeftAction = previous.GetComponent<UINavAction>();
            context.DefaultActions.RightAction = next.GetComponent<UINavAction>();
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Builds one stat row of the given element type: its upgrade type, its range, a label
        /// keyed stat_ plus the lower-cased name (for example stat_handling), and the value and
        /// upgrade-percentage texts.
        /// </summary>
        private static CarStatsElement Stat(Transform p_stats, string p_name, Type p_type, UpgradeType p_upgradeType, Vector2 p_minMax)
        {
            // The component is looked up by p_type, so that type has to derive from
            // CarStatsElement for the cast.
            CarStatsElement element = (CarStatsElement)New(p_name, p_stats, p_type).GetComponent(p_type);
            Wire(element, "Type", p_upgradeType);
            Wire(element, "MinMax", p_minMax);
            MenuLabel("Label", element.transform, "stat_" + p_name.ToLowerInvariant());
            Wire(element, "m_txtInfo", AddText("Value", element.transform, string.Empty));
            Wire(element, "m_txtSelectedUpgradePercentage", AddText("Upgrade", element.transform, string.Empty));
            return element;
        }

        /// <summary>The modal pop-up: title, description, yes, no and ok, with its nav context.</summary>
        private static void Modal(Transform p_canvas)
        {
            GameObject go = New("Modal", p_canvas, typeof(Animation), typeof(ModalManager));
            go.GetComponent<Animation>().AddClip(new AnimationClip("pop_up_in", 0.3f), "pop_up_in");
            go.GetComponent<Animation>().AddClip(new AnimationClip("pop_up_bg_in", 0.3f), "pop_up_bg_in");
            // The modal view's fields are filled by name. Each button gives two of them, for
            // example YesRoot and YesTrigger.
            object view = Nested(go.GetComponent<ModalManager>(), "m_modalView");
            GameObject root = New("Popup", go.transform, typeof(UINavContext));
            Wire(view, "Root", root);
            Wire(view, "Animation", go.GetComponent<Animation>());
            Wire(view, "Title", AddText("Title", root.transform, string.Empty));
            Wire(view, "Description", AddText("Description", root.transform, string.Empty));
            List<UINavControl> buttons = new List<UINavControl>();
            foreach (string name in new[] { "Yes", "No", "Ok" })
            {
                GameObject button = NavButton(name, root.transform, null, typeof(EventTrigger));
                Wire(view, name + "Root", button);
                Wire(view, name + "Trigger", button.GetComponent<EventTrigger>());
                buttons.Add(button.GetComponent<UINavControl>());
            }
            // A null back means this context gets no cancel action.
            Context(root, UINavContextId.PopupGeneric, null).SetControls(buttons);
            Wire(root.GetComponent<UINavContext>(), "m_activateOnEnable", false);
            root.SetActive(false);
            // Only the components on the Modal object itself are filled here, not those of its
            // children.
            go.GetComponents<Component>().ToList().ForEach(Player.Fill);
        }

        /// <summary>A nav context with its id; cancel clicks the back button.</summary>
        private static UINavContext Context(GameObject p_go, UINavContextId p_id, GameObject p_back)
        {
            // The object must already carry a UINavContext, since GetComponent does not add one.
            UINavContext context = p_go.GetComponent<UINavContext>();
            Wire(context, "m_id", p_id);
            // Each context gets its own fresh grid and action group.
            Wire(context, "m_controlGrid", new UINavControlGrid());
            Wire(context, "m_defaultNavActions", new Branevia.HorizonChase.UINavigation.Helper.UINavActionGroup());
            if (p_back != null)
            {
                // The back object needs its EventTrigger already, as NavButton gives it when
                // EventTrigger is among its extra types. The cancel action fires that same
                // trigger.
                UINavTriggerAction cancel = p_back.AddComponent<UINavTriggerAction>();
                Wire(cancel, "m_trigger", p_back.GetComponent<EventTrigger>());
                context.DefaultActions.CancelAction = cancel;
            }
            return context;
        }

        /// <summary>A button that a nav control selects (confirm clicks it); its click runs the handler.</summary>
        private static GameObject NavButton(string p_name, Transform p_parent, UnityEngine.Events.UnityAction p_onClick, params Type[] p_more)
        {
            // Button and UINavControl always come first, followed by any extra types in the order
            // given.
            GameObject go = New(p_name, p_parent, new[] { typeof(Button), typeof(UINavControl) }.Concat(p_more).ToArray());
            // With a null handler, the click gets no listener, and behaviour comes from an
            // EventTrigger or from the caller.
            if (p_onClick != null)
            {
                go.GetComponent<Button>().onClick.AddListener(p_onClick);
            }
            return go;
        }

        /// <summary>The object's EventTrigger runs the actions on a click.</summary>
        private static EventTrigger Trigger(GameObject p_go, params UnityEngine.Events.UnityAction[] p_actions)
        {
            // The object must already have an EventTrigger, because one is not added here.
            EventTrigger trigger = p_go.GetComponent<EventTrigger>();
            foreach (UnityEngine.Events.UnityAction action in p_actions)
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                // Each entry calls its own action, and the entries run in the order given.
                entry.callback.AddListener(p_data => action());
                trigger.triggers.Add(entry);
            }
            return trigger;
        }

        /// <summary>An object with the components, not yet filled: its references are wired first, then filled.</summary>
        private static GameObject New(string p_name, Transform p_parent, params Type[] p_components)
        {
            GameObject go = new GameObject(p_name, p_components);
            // With worldPositionStays false, the object keeps its local values under the parent. A
            // null parent leaves it at the scene root.
            go.transform.SetParent(p_parent, false);
            return go;
        }
    }
}
