/*
 * Builds a race scene and its fallback. FirstRace loads the first race's own scene. Game lays a
 * track of nodes, builds the whole in-game UI, then assembles the RRApplication object with its
 * managers, car model prefabs, environment materials and race data taken from the chosen race. The
 * application object stays inactive until everything is filled and wired, and it is switched on
 * last. Each view is built on an inactive object, wired by field name through Wire, and switched
 * on or left off through Show. Nav contexts find their controls by path, so each control exists
 * before the context that lists it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using com.branevia.retroracers.model.item.game.race;
using com.branevia.retroracers.model.item.game.upgrade;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The placeholder track: a long, narrow loop of nodes, two straights joined by hairpins.</summary>
        private const int c_trackNodes = 24;
        /// <summary>
        /// Nodes are 30 units apart along z, and the two straights lie at x = +5 and x = -5, 10
        /// units apart.
        /// </summary>
        private const float c_trackNodeSpacing = 30f;
        private const float c_trackHalfWidth = 5f;

        /// <summary>`game`, loaded with no race chosen: the first race's own scene.</summary>
        private static void FirstRace()
        {
            // A race's ItemId doubles as its scene name, the same name Launcher and Game use to
            // look a race up.
            UnityEngine.SceneManagement.SceneManager.LoadScene(GameItemContainer.Instance.GetItemsOfType<Race>()[0].ItemId);
        }

        /// <summary>
        /// A race: the track (a blank loop of spline nodes), the application with its managers and the race data, and the
        /// in-game UI. The map hands the race over; started on its own, a race's scene is that race (GameManager finds it).
        /// </summary>
        private static void Game()
        {
            Add("EventSystem", null, typeof(EventSystem));
            Add("Localization", null, typeof(LocalizationInitializer));
            Add("AppPause", null, typeof(AppPauseChecker));
            Transform track = Add("Track", null).transform;
            for (int i = 0; i < c_trackNodes; i++)
            {
                // With 24 nodes, nodes 0 to 11 sit at x = +5 with z going 0, 30 … 330. Nodes 12 to
                // 23 sit at x = -5 with step 11 down to 0, so z goes 330 back to 0. Each end's
                // pair of nodes forms a hairpin.
                int side = i < c_trackNodes / 2 ? 1 : -1;
                int step = i < c_trackNodes / 2 ? i : c_trackNodes - 1 - i;
                // Names are padded to two digits: Node00 to Node23.
                Add("Node" + i.ToString("00"), track).transform.position = new Vector3(side * c_trackHalfWidth, 0f, step * c_trackNodeSpacing);
            }
            // The UI is built before the application object.
            IngameUI();
            GameObject app = new GameObject("RRApplication");
            // Inactive while its components are added, filled and wired, so that they wake only
            // when it is switched on at the end of Game.
            app.SetActive(false);
            GameObject models = Hidden(Add("CarModels", app.transform));
            // Only models with no prefab get one: an empty object under the hidden CarModels
            // holder, named by the model's ItemId.
            foreach (CarModel model in GameItemContainer.Instance.GetItemsOfType<CarModel>().Where(m => m.ModelPrefab == null))
            {
                model.ModelPrefab = Add(model.ItemId, models.transform);
            }
            foreach (Type type in new[] { typeof(StandaloneInputModule), typeof(RRApplication), typeof(SplineManager), typeof(RaceDataManager),
                typeof(Animation), typeof(EnvironmentManager), typeof(ResourceMapper), typeof(GlobalConfiguration), typeof(EnemyCarManager), typeof(TrackManager), typeof(UpgradeManager) })
            {
                Player.Fill(app.AddComponent(type));
            }
            // The SplineManager gets the Track root, whose children are the nodes laid above.
            Wire(app.GetComponent<SplineManager>(), "m_trackToBake", track);
            // The upgrades on offer come in the content's order, the first ones too.
            List<string> upgrades = GameItemContainer.Instance.GetItemsOfType<Upgrade>().Select(u => u.ItemId).ToList();
            // Both fields get the same List object, so a change through one field shows through
            // the other.
            Wire(app.GetComponent<UpgradeManager>(), "m_firstUpgrades", upgrades);
            Wire(app.GetComponent<UpgradeManager>(), "m_upgradeOrder", upgrades);
            // These three renderer fields are read by their non-public names after the components
            // are filled, and each gets its own new Material.
            foreach (string mesh in new[] { "m_backgroundMesh", "m_SkyMesh", "m_CloudMesh" })
            {
                ((Renderer)typeof(EnvironmentManager).GetField(mesh, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(app.GetComponent<EnvironmentManager>())).sharedMaterial = new Material();
            }
            // The race's laps, and its coins spread over each lap's two straights; a sign to hit at the road's right edge, fuel on its left.
            Race race = StaticData.Race ?? GameItemContainer.Instance.GetGameItem<Race>(Application.loadedLevelName);
            RaceData data = ScriptableObject.CreateInstance<RaceData>();
            data.NumberOfLaps = race.NumberOfLaps;
            GameObject coin = Prop("Coin", app, typeof(CoinProp));
            // Integer division: for example, 10 coins over 3 laps gives 3 coins a lap, and the
            // remainder is dropped. With no coins, the loop below never runs.
            int coins = race.NumberOfCoins / race.NumberOfLaps;
            for (int i = 0; i < coins; i++)
            {
                // Even coins go on the first straight from 0.1 and odd coins on the second from
                // 0.6, moving 0.3 × (i/2) / ((coins+1)/2) along. For 4 coins the divisor is 2,
                // giving 0.1, 0.6, 0.25 and 0.75. Both i/2 and the divisor are whole-number
                // divisions.
                data.PropData.Add(new PropData { Prefab = coin, SplinePercentage = (i % 2 == 0 ? 0.1f : 0.6f) + 0.3f * (i / 2) / ((coins + 1) / 2) });
            }
            // At 0.35, the sign falls among the first straight's coins; at 0.85, the fuel falls
            // among the second straight's coins.
            data.PropData.Add(new PropData { Prefab = Prop("Sign", app, typeof(Collidable)), SplinePercentage = 0.35f, LateralOffset = 6f });
            data.PropData.Add(new PropData { Prefab = Prop("Fuel", app, typeof(FuelProp)), SplinePercentage = 0.85f, LateralOffset = -3f });
            // The coins, sign and fuel end up in rising order along the spline.
            data.PropData.Sort((a, b) => a.SplinePercentage.CompareTo(b.SplinePercentage));
            // A single texture entry, with three lanes.
            data.TextureInfos.Add(new SplineTextureInfo { TrackInfo = new TrackInfo { NumberOfLanes = 3 } });
            app.GetComponent<RaceDataManager>().Data = data;
            GameExtras(app);
            // Switched on only after GameExtras and all the wiring above.
            app.SetActive(true);
        }

        /// <summary>A prop's hidden prefab, which the car runs into: a trigger box with the prop's component.</summary>
        private static GameObject Prop(string p_name, GameObject p_app, Type p_prop)
        {
            GameObject prop = Hidden(Add(p_name, p_app.transform, typeof(BoxCollider), p_prop));
            // A trigger collider, so the car passes through a prop instead of being stopped by it.
            prop.GetComponent<BoxCollider>().isTrigger = true;
            return prop;
        }

        /// <summary>The in-game UI: the HUD, the speech bubbles, the pause menu, the confirmation, the controls and the results.</summary>
        private static void IngameUI()
        {
            Transform ui = Add("IngameUI", null).transform;
            HudView hud = View<HudView>(UIManager.ViewPath.HUD, ui);
            Wire(hud, "m_positionText", Add("Position", hud.transform, typeof(Text), typeof(PositionSuffixView)).GetComponent<PositionSuffixView>());
            Wire(hud, "m_lapText", AddText("Lap", hud.transform, string.Empty));
            Wire(hud, "m_timeText", AddText("Time", hud.transform, string.Empty));
            Wire(hud, "m_fuelText", AddText("Fuel", hud.transform, string.Empty));
            Wire(hud, "m_countdownText", AddText("Countdown", hud.transform, string.Empty));
            // The out-of-fuel panel starts hidden. MapButton creates its Map child before
            // NavContext runs, so the "Map" row can find it by path.
            GameObject outOfFuel = Hidden(Add("OutOfFuel", hud.transform));
            MenuLabel("Text", outOfFuel.transform, "out_of_fuel");
            NavContext(outOfFuel, UINavContextId.OutOfFuel, MapButton(outOfFuel.transform), "Map");
            Wire(hud, "m_outOfFuel", outOfFuel);
            GameObject nitro = Add("Nitro", hud.transform, typeof(Button));
            // The nitro button always calls OnNitroPress with true.
            nitro.GetComponent<Button>().onClick.AddListener(() => hud.OnNitroPress(true));
            Wire(hud, "m_nitroButton", nitro);
            Wire(hud, "m_nitroCountText", AddText("Count", nitro.transform, string.Empty));
            // One EventTrigger entry pauses the game. The UINavTriggerAction is handed that same
            // EventTrigger and becomes the HUD context's start action.
            GameObject pause = Add("Pause", hud.transform, typeof(EventTrigger), typeof(AutoPauseComponent), typeof(UINavTriggerAction));
            Trigger(pause.GetComponent<EventTrigger>(), () => RRApplication.Instance.UI.Pause.Pause());
            Wire(pause.GetComponent<UINavTriggerAction>(), "m_trigger", pause.GetComponent<EventTrigger>());
            // The HUD context is added directly rather than through NavContext: it is filled
            // first, its id is set by field, and it gets no rows of controls.
            UINavContext hudContext = hud.gameObject.AddComponent<UINavContext>();
            Player.Fill(hudContext);
            Wire(hudContext, "m_id", UINavContextId.Hud);
            hudContext.DefaultActions.StartAction = pause.GetComponent<UINavTriggerAction>();
            Show(hud, true);

            SpeechView speech = View<SpeechView>(UIManager.ViewPath.SpeechView, ui);
            // The bubbles are added before their texts, which find them by name with Find("Left")
            // and Find("Right").
            Wire(speech, "m_leftBubble", Hidden(Add("Left", speech.transform)));
            Wire(speech, "m_leftText", AddText("Text", speech.transform.Find("Left"), string.Empty));
            Wire(speech, "m_rightBubble", Hidden(Add("Right", speech.transform)));
            Wire(speech, "m_rightText", AddText("Text", speech.transform.Find("Right"), string.Empty));
            Show(speech, true);

            PauseView pauseView = View<PauseView>(UIManager.ViewPath.Pause, ui);
            MenuLabel("Title", pauseView.transform, "paused");
            GameObject resume = Add("Resume", pauseView.transform, typeof(Button), typeof(EventTrigger), typeof(UINavControl));
            // Resume gets both the pause view's resume handler and a request to switch back to the
            // HUD context.
            Trigger(resume, pauseView.OnResumeClick, () => hudContext.RequestContextChange(UINavContextId.Hud));
            Click(pauseView.transform, "Retry", pauseView.OnRetryClick);
            Click(pauseView.transform, "Controls", pauseView.OnControlsClick);
            Click(pauseView.transform, "Quit", pauseView.OnQuitClick);
            // The toggles start from the profile's music and effects settings.
            SoundToggle(pauseView.transform, "Music", UserProfilePersistence.Instance.UserProfile.MusicOn, pauseView.OnToggleSoundOn, pauseView.OnToggleSoundOff);
            SoundToggle(pauseView.transform, "Effects", UserProfilePersistence.Instance.UserProfile.SFXOn, pauseView.OnToggleEffectsOn, pauseView.OnToggleEffectsOff);
            // Six rows of one control each, with Resume as the back control.
            NavContext(pauseView.gameObject, UINavContextId.Pause, resume, "Resume", "Retry", "Controls", "Quit", "Music", "Effects");
            pauseView.GetComponent<UINavContext>().DefaultActions.StartAction = resume.GetComponent<UINavTriggerAction>();
            Show(pauseView, false);

            ConfirmationModal confirmation = View<ConfirmationModal>(UIManager.ViewPath.Confirmation, ui);
            // m_title is set directly on the modal rather than through Wire.
            confirmation.m_title = AddText("Title", confirmation.transform, string.Empty);
            Click(confirmation.transform, "Yes", confirmation.OnYesClick);
            // No is created before the context, so the "Yes No" row can find it. Its trigger is
            // added afterwards because it needs that context's RequestRevertContext.
            GameObject no = Add("No", confirmation.transform, typeof(Button), typeof(EventTrigger), typeof(UINavControl));
            UINavContext confirmationContext = NavContext(confirmation.gameObject, UINavContextId.Confirmation, no, "Yes No");
            Trigger(no, confirmation.OnNoClick, confirmationContext.RequestRevertContext);
            Show(confirmation, false);

            ControlsView controls = View<ControlsView>(UIManager.ViewPath.Controls, ui);
            MenuLabel("Keys", controls.transform, "controls_keys");
            // Back only deactivates the controls view.
            Click(controls.transform, "Back", () => controls.gameObject.SetActive(false));
            InputSelection(controls);
            Show(controls, false);

            // This view is named by a plain string rather than a UIManager.ViewPath.
            ResultsRewardsView results = View<ResultsRewardsView>("ResultsAndRewards", ui);
            MenuLabel("Title", results.transform, "results");
            RewardsComponent rewards = Add("Rewards", results.transform, typeof(RewardsComponent)).GetComponent<RewardsComponent>();
            foreach (string name in new[] { "PositionPrize", "Coins", "Fuel", "Total" })
            {
                // PositionPrize takes the key results_position; Coins, Fuel and Total take
                // results_coins, results_fuel and results_total.
                MenuLabel(name + "Label", rewards.transform, name == "PositionPrize" ? "results_position" : "results_" + name.ToLowerInvariant());
                // Builds the field name from the part name, so PositionPrize becomes
                // m_positionPrizeText. Each amount text starts at "0".
                Wire(rewards, "m_" + char.ToLowerInvariant(name[0]) + name.Substring(1) + "Text", AddText(name, rewards.transform, "0"));
            }
            Wire(rewards, "m_newRecord", Hidden(MenuLabel("NewRecord", rewards.transform, "new_record").gameObject));
            Wire(results, "m_rewardsComponent", rewards);
            MenuLabel("TokensLabel", results.transform, "tokens");
            Wire(results, "m_tokensText", AddText("Tokens", results.transform, string.Empty));
            GameObject resultsMap = MapButton(results.transform);
            Click(results.transform, "Facebook", results.OnFacebookClick);
            Animation shareIn = results.gameObject.AddComponent<Animation>();
            // The share click goes through RRApplication.Instance.UI.ResultsRewards and passes the
            // Animation added to the results object just above.
            Click(results.transform, "Share", () => RRApplication.Instance.UI.ResultsRewards.OnShareClick(shareIn));
            Wire(results, "m_shareBaloon", Hidden(MenuLabel("ShareBalloon", results.transform, "share_your_win").gameObject));
            // Any event on this trigger hides the share balloon.
            Trigger(Add("_call_results_after_share", ui, typeof(EventTrigger)).GetComponent<EventTrigger>(), () => results.SetShareBaloonVisibility(false));
            // CarRewards and UpgradeOffer must run before the context below, whose rows name
            // CarReward/… and UpgradeOffer/… paths.
            Wire(results, "m_carRewards", CarRewards(results));
            UpgradeOffer(results);
            // The map button's first press skips the rewards' counting; the next passes through to the context, which goes to the map.
            UINavContext resultsContext = NavContext(results.gameObject, UINavContextId.Results, resultsMap, "UpgradeOffer/Upgrade1 UpgradeOffer/Upgrade2 UpgradeOffer/Upgrade3",
                "CarReward/NextButton CarReward/NextButtonRewards CarReward/NextButtonUpgrade", "Map Facebook Share");
            // Confirm and cancel now share one action object.
            resultsContext.DefaultActions.ConfirmAction = resultsContext.DefaultActions.CancelAction;
            UINavSkipRewardsAnimAction skip = resultsMap.AddComponent<UINavSkipRewardsAnimAction>();
            Wire(skip, "m_rewardsComp", rewards);
            // The skip action replaces the map button's own confirm action.
            resultsMap.GetComponent<UINavControl>().ActionGroup.ConfirmAction = skip;
            Show(results, false);

            // The nav manager sits on its own Navigation object with UIInitializer and begins in
            // the HUD context.
            Wire(Add("Navigation", ui, typeof(UIInitializer)).AddComponent<UINavContextManager>(), "m_initialContext", hudContext);
        }

        /// <summary>
        /// The car a race unlocked: its title and name, the model under its camera, and the next buttons: to the map, to the
        /// completed cup's congratulations, and to the upgrade offer.
        /// </summary>
        private static CarRewardsComponent CarRewards(ResultsRewardsView p_results)
        {
            // The car reward panel starts hidden.
            CarRewardsComponent rewards = Hidden(Add("CarReward", p_results.transform, typeof(CarRewardsComponent))).GetComponent<CarRewardsComponent>();
            Wire(rewards, "m_txtTitle", AddText("Title", rewards.transform, string.Empty));
            Wire(rewards, "m_txtCar", AddText("Car", rewards.transform, string.Empty));
            // The reward car's transform is a Model object under a Stage that carries the camera.
            Wire(rewards, "m_rewardCarTransform", Add("Model", Add("Stage", rewards.transform, typeof(Camera)).transform).transform);
            string[] next = { "m_goNextButton", "m_goNextButtonRewards", "m_goNextButtonUpgrade" };
            for (int i = 0; i < next.Length; i++)
            {
                // Cutting "m_go" from each field name gives NextButton, NextButtonRewards and
                // NextButtonUpgrade, the same paths the results context lists.
                GameObject button = Add(next[i].Substring(4), rewards.transform, typeof(Button), typeof(LoadingAssist), typeof(UINavControl));
                LoadingAssist loading = button.GetComponent<LoadingAssist>();
                // The index picks the action from the array: 0 goes to the map, 1 to the
                // congratulations, and 2 opens the upgrade offer.
                button.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction[] { () => loading.GoToMap(), () => loading.GoToCongratulations(), p_results.ShowUpgradeOffer }[i]);
                Wire(rewards, next[i], button);
            }
            return rewards;
        }

        /// <summary>The upgrade offer: a title and three buttons, each naming an upgrade on offer; a click installs it.</summary>
        private static void UpgradeOffer(ResultsRewardsView p_results)
        {
            GameObject offer = Hidden(Add("UpgradeOffer", p_results.transform));
            // The title is child 0, so the three buttons end up as children 1 to 3.
            AddText("Title", offer.transform, string.Empty).gameObject.AddComponent<TextLocalize>().key = "card_upgrades";
            List<Button> buttons = new List<Button>();
            for (int i = 0; i < 3; i++)
            {
                // The for variable is a single variable shared by every closure. Copying it keeps
                // each button's own index, 0 to 2.
                int index = i;
                Click(offer.transform, "Upgrade" + (i + 1), () => p_results.OnUpgradeChosen(index));
                // Reads back the button Click just made, relying on the title being child 0.
                buttons.Add(offer.transform.GetChild(i + 1).GetComponent<Button>());
                AddText("Name", buttons[i].transform, string.Empty);
            }
            Wire(p_results, "m_upgradeOffer", offer);
            Wire(p_results, "m_upgradeButtons", buttons);
        }

        /// <summary>A view on an inactive object under the in-game UI, so that it wakes only once wired (Show).</summary>
        private static T View<T>(string p_name, Transform p_parent) where T : Component
        {
            GameObject go = Add(p_name, p_parent);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        private static void Show(Component p_view, bool p_active)
        {
            // The view is filled before it is switched on.
            Player.Fill(p_view);
            p_view.gameObject.SetActive(p_active);
        }

        private static GameObject MapButton(Transform p_parent)
        {
            GameObject map = Add("Map", p_parent, typeof(Button), typeof(EventTrigger), typeof(LoadingAssist), typeof(UINavControl));
            // Returns the Map object itself, so callers can use it as a back control or a nav
            // target.
            return Trigger(map, () => map.GetComponent<LoadingAssist>().GoToMap()).gameObject;
        }

        /// <summary>A menu's nav context, active while its object is shown: a row of controls a string of their paths ("Yes No"); cancel clicks the back button.</summary>
        private static UINavContext NavContext(GameObject p_menu, UINavContextId p_id, GameObject p_back, params string[] p_rows)
        {
            p_menu.AddComponent<UINavContext>();
            UINavContext context = Context(p_menu, p_id, p_back);
            // Each row string is split on single spaces, and each part is looked up with Find, so
            // a path like CarReward/NextButton reaches into children. Every control must already
            // exist.
            context.SetControls(p_rows.Select(r => NavRow(p_menu.transform, r)).ToArray());
            return context;
        }

        private static GameObject Hidden(GameObject p_object)
        {
            p_object.SetActive(false);
            return p_object;
        }

        private static void Click(Transform p_parent, string p_name, UnityEngine.Events.UnityAction p_action)
        {
            // Each clickable control gets a Button and a UINavControl, with the action as the
            // click listener.
            Add(p_name, p_parent, typeof(Button), typeof(UINavControl)).GetComponent<Button>().onClick.AddListener(p_action);
        }

        private static void Trigger(EventTrigger p_trigger, Action p_action)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            // The event data is ignored, and the action runs on every invocation of the entry.
            entry.callback.AddListener(e => p_action());
            p_trigger.triggers.Add(entry);
        }

        private static void SoundToggle(Transform p_parent, string p_name, bool p_isOn, Action p_on, Action p_off)
        {
            Toggle toggle = Add(p_name, p_parent, typeof(Toggle), typeof(UINavControl)).GetComponent<Toggle>();
            // isOn is set before the listener is added, so the starting value calls neither
            // handler.
            toggle.isOn = p_isOn;
            // Turning the toggle on calls p_on; turning it off calls p_off.
            toggle.onValueChanged.AddListener(on => (on ? p_on : p_off)());
        }

        private static List<UINavControl> NavRow(Transform p_menu, string p_paths)
        {
            return p_paths.Split(' ').Select(p => p_menu.Find(p).GetComponent<UINavControl>()).ToList();
        }
    }
}
