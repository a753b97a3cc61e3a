/*
 * Builds the world map's menus under the map's canvas: an options panel opened from a HUD button,
 * a language picker reached from the options, the full-game offer pop-up, a special-event banner,
 * a promo pop-up, the per-language fonts and the race panel's friends' times toggle. MapMenus is
 * the entry point and calls the other builders in order. The options and language panels are built
 * before the buttons whose click listeners capture them. Buttons the pad should reach from the HUD
 * are appended to the first row of the map's private m_menuControlTable, which is read by
 * reflection. Fields the game's components expect are set by name through Wire and passed to
 * Player.Fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each name builds one toggle in Language. It is the toggle's object name, it picks the
        /// LanguageView handler "On" + name + "Change", and with its first letter lowered it names
        /// the wired field. So "ChineseSimplified" needs OnChineseSimplifiedChange and
        /// m_chineseSimplified on LanguageView. The array's order is also the pad's order in the
        /// language context.
        /// </summary>
        private static readonly string[] s_languages = { "English", "Portuguese", "French", "Spanish", "German", "Italian", "Japanese", "ChineseSimplified", "ChineseTraditional", "Korean" };

        /// <summary>The game's own font of the menus' texts, which the language's font replaces.</summary>
        private static readonly Font s_menuFont = new Font { name = "Retro_Regular" };

        /// <summary>The map's menus (options, language, purchase, special events), under the map's canvas.</summary>
        private static void MapMenus(Transform p_canvas)
        {
            // The map view must already be in the scene, since it is used below without a null
            // check.
            WorldMapView map = UnityEngine.Object.FindObjectOfType<WorldMapView>();
            // Options comes before Language because the language's back button reopens the options
            // object passed to it.
            GameObject options = Options(p_canvas, map);
            GameObject language = Language(p_canvas, options);
            GameObject button = MenuClick(Add("OptionsButton", p_canvas, typeof(Button), typeof(UINavControl)), () => options.SetActive(true));
            // The private table is read by reflection, so the field name must match exactly.
            // Buttons added to row 0 join its end in the order added: options first, then the
            // special event, then the promo's two buttons.
            List<WorldMapView.NavControlRow> table = (List<WorldMapView.NavControlRow>)typeof(WorldMapView).GetField("m_menuControlTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(map);
            table[0].m_value.Add(button.GetComponent<UINavControl>());
            // The language button lives inside the options, so it hides them before showing the
            // picker, keeping a single panel open.
            MenuClick(Add("Language", options.transform, typeof(Button), typeof(UINavControl)), () => { options.SetActive(false); language.SetActive(true); });
            // The Back object is looked up by name among the options' children, and the Secret/
            // paths reach the two switches under the hidden secret bar.
            NavContext(options, UINavContextId.Options, options.transform.Find("Back").gameObject, "Music", "SFX", "Speech", "Secret/ClassicTune", "Secret/RetroMode",
                "FacebookConnect FacebookDisconnect", "RestorePurchase", "ResetData", "Language", "Back");
            // The options are hidden only after every child is built and the context is set.
            options.SetActive(false);
            // The map's initializer wakes the options before the nav manager starts, so their context doesn't take the focus.
            GameObject.Find("UIInitializer").GetComponent<UIInitializer>().ObjectsToActivate.Add(options);
            Purchase(p_canvas);
            // The special-event banner's nav control joins the HUD row right after the options
            // button.
            table[0].m_value.Add(SpecialEvents(p_canvas));
            PromoPopup promo = Add("Promo", p_canvas, typeof(PromoPopup), typeof(RawImage), typeof(Animator)).GetComponent<PromoPopup>();
            // The image and animator are the promo's own components, created by the Add call
            // above.
            promo.TargetRawImage = promo.GetComponent<RawImage>();
            promo.TargetAnimator = promo.GetComponent<Animator>();
            GameObject banner = MenuClick(Add("Banner", promo.transform, typeof(Button), typeof(UINavControl)), promo.Activate);
            promo.TargetAnimator.AddBoolShown(promo.TargetAnimatorShowParameter, banner, MenuClick(Add("Close", promo.transform, typeof(Button), typeof(UINavControl)), promo.Hide));
            // The pad reaches the promo's buttons, while it is shown, at the end of the HUD's row.
            table[0].m_value.AddRange(NavRow(promo.transform, "Banner Close"));
            // The fonts manager is created at the scene's root, since Fonts passes no parent.
            Fonts();
            FriendsTimes(map.RaceSelection.transform);
        }

        /// <summary>The race panel's friends' times, shown by their toggle while logged in to Facebook.</summary>
        private static void FriendsTimes(Transform p_raceSelection)
        {
            GameObject friends = Add("Friends", p_raceSelection, typeof(Toggle), typeof(RaceToggleHelper));
            RaceToggleHelper helper = friends.GetComponent<RaceToggleHelper>();
            // The friends' times label sits beside the toggle under the race panel, not under the
            // toggle.
            helper.Target = MenuLabel("FriendsTimes", p_raceSelection, "facebook_friends_times").gameObject;
            // The times start hidden. The toggle calls the helper's OnToggle on every value change
            // and ignores the new value.
            helper.Target.SetActive(false);
            friends.GetComponent<Toggle>().onValueChanged.AddListener(p_on => helper.OnToggle());
        }

        /// <summary>The options: on and off buttons of each setting, the secret extras, Facebook, restore, reset data, back.</summary>
        private static GameObject Options(Transform p_canvas, WorldMapView p_map)
        {
            // An object with no components of its own; the view is added next so the switches can
            // hand it their triggers.
            GameObject options = Add("Options", p_canvas);
            OptionsView view = options.AddComponent<OptionsView>();
            MenuLabel("Title", options.transform, "options_title");
            // Passing true starts these settings with the On button showing, while the two secret
            // switches below pass false and start on Off.
            MenuSwitch(view, "Music", "m_music", options.transform, view.OnMusicChange, true);
            MenuSwitch(view, "SFX", "m_SFX", options.transform, view.OnSFXChange, true);
            MenuSwitch(view, "Speech", "m_speech", options.transform, view.OnSpeechChange, true);
            // The secret bar starts hidden, and its switches are parented to it so they hide with
            // it.
            view.m_secretBar = Add("Secret", options.transform);
            view.m_secretBar.SetActive(false);
            view.m_classicTuneButton = MenuSwitch(view, "ClassicTune", "m_classicTune", view.m_secretBar.transform, view.OnClassicTuneChange, false);
            view.m_retroModeButton = MenuSwitch(view, "RetroMode", "m_retroMode", view.m_secretBar.transform, view.OnRetroModeChange, false);
            view.m_facebookConnectButton = MenuClick(Add("FacebookConnect", options.transform, typeof(Button), typeof(UINavControl)), view.OnFacebookConnectPressed);
            view.m_facebookDisconnectButton = MenuClick(Add("FacebookDisconnect", options.transform, typeof(Button), typeof(UINavControl)), view.OnFacebookDisconnectPressed);
            GameObject restore = Add("RestorePurchase", options.transform, typeof(Button), typeof(RestorePurchaseHelper), typeof(UINavControl));
            // Restore's click goes to the helper on its own object, not to the view.
            view.m_restorePurchaseButton = MenuClick(restore, restore.GetComponent<RestorePurchaseHelper>().RestorePurchase);
            MenuClick(Add("ResetData", options.transform, typeof(Button), typeof(UINavControl)), () => p_map.OnResetDataClick());
            // Back first closes the options and then hands the pad back to the map's nav context,
            // in that order.
            Trigger(Add("Back", options.transform, typeof(Button), typeof(EventTrigger), typeof(UINavControl)), () => options.SetActive(false), p_map.ActivateNavContext);
            // Fill runs on the view a second time, now that its switch and button fields are
            // assigned.
            Player.Fill(view);
            return options;
        }

        /// <summary>A setting's row: the shown button tells its state, and a click switches it and shows the other.</summary>
        private static GameObject MenuSwitch(OptionsView p_view, string p_name, string p_field, Transform p_parent, UnityAction<bool> p_change, bool p_on)
        {
            // The text key is "options_" plus the lowered name, so "SFX" gives "options_sfx" and
            // "ClassicTune" gives "options_classictune".
            GameObject row = MenuLabel(p_name, p_parent, "options_" + p_name.ToLower()).gameObject;
            GameObject on = Add("On", row.transform, typeof(Button), typeof(EventTrigger));
            GameObject off = Add("Off", row.transform, typeof(Button), typeof(EventTrigger));
            // Clicking the shown On button switches the setting off and swaps to Off, so the
            // visible button always names the current state. Off mirrors this with true.
            Trigger(on, () => { p_change(false); on.SetActive(false); off.SetActive(true); });
            Trigger(off, () => { p_change(true); off.SetActive(false); on.SetActive(true); });
            (p_on ? off : on).SetActive(false);
            // The view's fields are the given prefix plus "OnTrigger" and "OffTrigger", for
            // example m_musicOnTrigger. Wire needs both to exist on OptionsView.
            Wire(p_view, p_field + "OnTrigger", on.GetComponent<EventTrigger>());
            Wire(p_view, p_field + "OffTrigger", off.GetComponent<EventTrigger>());
            // The row's image toggler is given the same two triggers as the view.
            UINavControlImgToggler toggler = row.AddComponent<UINavControlImgToggler>();
            Wire(toggler, "m_onTrigger", on.GetComponent<EventTrigger>());
            Wire(toggler, "m_offTrigger", off.GetComponent<EventTrigger>());
            return row;
        }

        /// <summary>The language picker: a toggle a language, back to the options, or back to the title after a change.</summary>
        private static GameObject Language(Transform p_canvas, GameObject p_options)
        {
            // The toggle group keeps only one language toggle on at a time.
            GameObject language = Add("LanguageMenu", p_canvas, typeof(ToggleGroup));
            language.SetActive(false);
            LanguageView view = language.AddComponent<LanguageView>();
            MenuLabel("Title", language.transform, "options_language");
            foreach (string name in s_languages)
            {
                Toggle toggle = Add(name, language.transform, typeof(Toggle), typeof(UINavControl)).GetComponent<Toggle>();
                toggle.group = language.GetComponent<ToggleGroup>();
                // Delegate.CreateDelegate binds the view's method by name and throws
                // ArgumentException if LanguageView has no matching method.
                toggle.onValueChanged.AddListener((UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), view, "On" + name + "Change"));
                // For example, "ChineseTraditional" is wired to m_chineseTraditional.
                Wire(view, "m_" + char.ToLower(name[0]) + name.Substring(1), toggle);
            }
            // Back calls the view's handler, hides the picker and reopens the options. BackToTitle
            // below calls only the view's handler.
            EventTrigger back = Trigger(Add("Back", language.transform, typeof(Button), typeof(EventTrigger), typeof(UINavControl)), view.OnButtonBack, () => language.SetActive(false), () => p_options.SetActive(true));
            EventTrigger backToTitle = Trigger(Add("BackToTitle", language.transform, typeof(Button), typeof(EventTrigger), typeof(UINavControl)), view.OnButtonBack);
            Wire(view, "m_backButton", back.gameObject);
            Wire(view, "m_backToTitleButton", backToTitle.gameObject);
            // Cancel clicks whichever back button is shown.
            UINavContext context = NavContext(language, UINavContextId.Language, null, s_languages.Append("Back BackToTitle").ToArray());
            // Cancel lists both triggers and sends them only the pointer-click event.
            UINavTriggerListAction cancel = language.AddComponent<UINavTriggerListAction>();
            Wire(cancel, "m_triggerList", new List<EventTrigger> { back, backToTitle });
            Wire(cancel, "m_eventsToTrigger", new List<UINavTriggerAction.EventType> { UINavTriggerAction.EventType.PointerClick });
            // The cancel action becomes the context's default, and the context is then handed to
            // the view.
            context.DefaultActions.CancelAction = cancel;
            Wire(view, "m_navContext", context);
            Player.Fill(view);
            return language;
        }

        /// <summary>
        /// The full-game offer: its controller with its pop-ups, of which the map's is the discounted one (title, buy, close).
        /// F2PManager's call trigger (a locked city's unlock button asks for it) activates it; the buy button buys.
        /// </summary>
        private static void Purchase(Transform p_canvas)
        {
            // The controller, the trigger and the buy helper share one object, so the single
            // EventTrigger on it can serve as F2PManager's call trigger below.
            GameObject offers = New("UnlockPopup", p_canvas, typeof(UnlockPopUpController), typeof(EventTrigger), typeof(BuyGameHelper));
            UnlockPopUpController controller = offers.GetComponent<UnlockPopUpController>();
            BuyGameHelper helper = offers.GetComponent<BuyGameHelper>();
            GameObject offer = Add("Discounted", offers.transform);
            controller.UnlockPopUpDiscounted = offer;
            MenuLabel("Title", offer.transform, "unlock_popup_title");
            UINavContext context = offer.AddComponent<UINavContext>();
            // Buy runs the purchase, hides the offer and reverts the nav context. Close does the
            // same without buying.
            Trigger(Add("Buy", offer.transform, typeof(Button), typeof(EventTrigger), typeof(UINavControl)), helper.BuyGame, () => offer.SetActive(false), context.RequestRevertContext);
            Trigger(Add("Close", offer.transform, typeof(Button), typeof(EventTrigger), typeof(UINavControl)), () => offer.SetActive(false), context.RequestRevertContext);
            Context(offer, UINavContextId.UnlockPopup, offer.transform.Find("Close").gameObject).SetControls(NavRow(offer.transform, "Buy Close"));
            // The offer stays hidden until the controller's ActivateUnlockPopUp runs from the
            // object's trigger.
            offer.SetActive(false);
            Trigger(offers, controller.ActivateUnlockPopUp);
            // Each component is filled again now that the controller's pop-up and the triggers are
            // set.
            offers.GetComponents<Component>().ToList().ForEach(Player.Fill);
            // F2PManager is found by name in RRMap's assembly, and one must be in the scene, since
            // its field is set without a check.
            Wire(UnityEngine.Object.FindObjectOfType(typeof(RRMap).Assembly.GetType("F2PManager")), "m_callTrigger", offers.GetComponent<EventTrigger>());
            // Resources.FindObjectsOfTypeAll also returns inactive objects, so hidden city buttons
            // get the listener too.
            foreach (CityButtonComponent city in Resources.FindObjectsOfTypeAll<CityButtonComponent>())
            {
                // Each city's private unlock button is read by reflection, and it must carry a
                // Button for MenuClick.
                GameObject unlock = (GameObject)typeof(CityButtonComponent).GetField("m_f2pUnlockButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(city);
                MenuClick(unlock, helper.ShowUnlockPopup);
            }
        }

        /// <summary>The special events' decorations, shown by SpecialEventsManager while their event is on; the pad reaches the banner in the HUD's row.</summary>
        private static UINavControl SpecialEvents(Transform p_canvas)
        {
            // SpecialEventView is looked up by name in RRMap's assembly and added as a component
            // type.
            Type viewType = typeof(RRMap).Assembly.GetType("SpecialEventView");
            GameObject chineseNewYear = Add("ChineseNewYear", Add("SpecialEvents", p_canvas).transform, viewType, typeof(Button), typeof(UINavControl));
            MenuLabel("Banner", chineseNewYear.transform, "special_event_chinese_new_year");
            // The banner's click is bound by name to the view's OpenEventCity.
            MenuClick(chineseNewYear, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), chineseNewYear.GetComponent(viewType), "OpenEventCity"));
            // The nav control is returned so MapMenus can add the banner to the HUD row.
            return chineseNewYear.GetComponent<UINavControl>();
        }

        /// <summary>The fonts by language: Latin scripts keep the game's font, the others get their own.</summary>
        private static void Fonts()
        {
            LanguageFontManager fonts = Add("LanguageFonts", null, typeof(LanguageFontManager)).GetComponent<LanguageFontManager>();
            fonts.DefaultFont = s_menuFont;
            foreach (string code in new[] { "jp", "cs", "tw", "kr" })
            {
                // Each code gets a font named "Retro_" plus the code, for example "Retro_jp".
                fonts.OverrideInfos.Add(new LanguageFontManager.LanguageFontInfo { Language = code, FontOverride = new Font { name = "Retro_" + code } });
            }
        }

        /// <summary>A text in the menus' font, showing the key's text in the current language.</summary>
        private static Text MenuLabel(string p_name, Transform p_parent, string p_key)
        {
            GameObject label = Add(p_name, p_parent, typeof(Text), typeof(TextLocalize));
            // The key selects the text, and the shared menu font is assigned in place of the
            // default.
            label.GetComponent<TextLocalize>().key = p_key;
            label.GetComponent<Text>().font = s_menuFont;
            return label.GetComponent<Text>();
        }

        /// <summary>
        /// Adds the action to the button's clicks and returns the same object, so a call can wrap
        /// Add and still give the GameObject. The object must carry a Button.
        /// </summary>
        private static GameObject MenuClick(GameObject p_button, UnityAction p_action)
        {
            p_button.GetComponent<Button>().onClick.AddListener(p_action);
            return p_button;
        }
    }
}
