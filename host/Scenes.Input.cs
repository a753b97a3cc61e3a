/*
 * Builds the controls screen's input-type picker from code and hangs it under the ControlsView.
 * The picker is a ToggleGroup root with a title and a ScrollRect, and its content gets one toggle
 * per row of s_inputSchemes. Each toggle is wired to the InputSelectionView by the field name in
 * the row's first column, and only rows with a label key are shown and made navigable. The
 * Controller row also gets the pad's headers and button icons. The existing Back object becomes
 * both the view's back trigger and the nav context's cancel action, so a click and a pad cancel go
 * through the same EventTrigger entries.
 */
using System.Collections.Generic;
using System.Reflection;
using Branevia.HorizonChase.UINavigation.Helper;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The view's toggle of each scheme (its field, name and label's key), in the order on screen; the TV remotes' are hidden on this device.</summary>
        private static readonly string[,] s_inputSchemes =
        {
            { "m_controllerInputToggle", "Controller", "input_controller" },
            { "m_classic1InputToggle", "Classic1", "input_classic_1" },
            { "m_classic2InputToggle", "Classic2", "input_classic_2" },
            { "m_autoAccel1InputToggle", "AutoAccelerate1", "input_auto_accelerate_1" },
            { "m_autoAccel2InputToggle", "AutoAccelerate2", "input_auto_accelerate_2" },
            { "m_autoAccel3InputToggle", "AutoAccelerate3", "input_auto_accelerate_3" },
            { "m_tilt1InputToggle", "Tilt1", "input_tilt_1" },
            { "m_tilt2InputToggle", "Tilt2", "input_tilt_2" },
            { "m_autoAccel1AndroidTVInputToggle", "AndroidRemoteAutoAccelerate1", null },
            { "m_autoAccel2AndroidTVInputToggle", "AndroidRemoteAutoAccelerate2", null },
            { "m_classic1AndroidTVInputToggle", "AndroidRemoteClassic1", null },
            { "m_tilt1TVOSInputToggle", "AppleRemoteTilt1", null },
            { "m_tilt2TVOSInputToggle", "AppleRemoteTilt2", null },
            { "m_autoAccel1TVOSInputToggle", "AppleRemoteAutoAccelerate1", null },
        };

        /// <summary>
        /// The controls screen's input-type choice: a toggle a scheme in a scrolled row, the pad's buttons on the
        /// controller's, its nav context; the screen's Back is the view's back trigger, which closes the screen.
        /// </summary>
        private static void InputSelection(ControlsView p_controls)
        {
            // The ToggleGroup sits on the root, and every scheme toggle joins it, so only one
            // scheme can be on at a time.
            GameObject go = Add("InputSelection", p_controls.transform, typeof(ToggleGroup));
            MenuLabel("Title", go.transform, "choose_your_controls");
            ScrollRect scroll = Add("Schemes", go.transform, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
            scroll.content = (RectTransform)Add("Content", scroll.transform, typeof(RectTransform)).transform;
            InputSelectionView view = go.AddComponent<InputSelectionView>();
            Wire(view, "m_scrollRect", scroll);
            Wire(view, "m_toggleGroup", go.GetComponent<ToggleGroup>());
            List<UINavControl> schemes = new List<UINavControl>();
            // GetLength(0) is the row count, which is 14 for the table above.
            for (int i = 0; i < s_inputSchemes.GetLength(0); i++)
            {
                // The object takes the row's middle column as its name, so the first row's toggle
                // is named Controller, which the Find below depends on.
                GameObject toggle = Add(s_inputSchemes[i, 1], scroll.content, typeof(RectTransform), typeof(Toggle), typeof(UINavControl));
                toggle.GetComponent<Toggle>().group = go.GetComponent<ToggleGroup>();
                // Every toggle is wired, the hidden ones included, so each of the view's toggle
                // fields gets an object.
                Wire(view, s_inputSchemes[i, 0], toggle.GetComponent<Toggle>());
                // A row with a null label key (the TV remotes') stays inactive, gets no label and
                // is left out of the schemes list, so pad navigation never reaches it.
                toggle.SetActive(s_inputSchemes[i, 2] != null);
                if (toggle.activeSelf)
                {
                    MenuLabel("Label", toggle.transform, s_inputSchemes[i, 2]);
                    schemes.Add(toggle.GetComponent<UINavControl>());
                }
            }
            // Find only looks at direct children of the content, and it returns the toggle named
            // after the first row.
            Transform controller = scroll.content.Find("Controller");
            Wire(view, "m_controllerOnHeader", MenuLabel("PadReady", controller, "pad_ready").gameObject);
            // The pad-ready header starts visible and the connect-a-pad one starts hidden.
            Wire(view, "m_controllerOffHeader", Hidden(MenuLabel("NoPad", controller, "connect_a_pad").gameObject));
            Transform pad = Add("PadButtons", controller).transform;
            MenuLabel("Accelerate", pad, "accelerate");
            // Children keep the order of the calls: the Accelerate label, its three icons, then
            // the Nitro label and its two icons.
            PadIcons(pad, PS4IconHelper.PS4Icon.X, PS4IconHelper.PS4Icon.R1, PS4IconHelper.PS4Icon.R2);
            MenuLabel("Nitro", pad, "nitro");
            PadIcons(pad, PS4IconHelper.PS4Icon.Circle, PS4IconHelper.PS4Icon.Square);

            // The controls view must already have a direct child named Back, or Find returns null
            // and the next line throws.
            GameObject back = p_controls.transform.Find("Back").gameObject;
            Wire(view, "m_backButtonTrigger", back.AddComponent<EventTrigger>());
            UINavContext context = go.AddComponent<UINavScrollContext>();
            Wire(context, "m_scroll", scroll);
            // The fields are declared on UINavContext, so they are looked up on that base type
            // even though the component is a UINavScrollContext, and they are set before
            // SetControls runs.
            foreach ((string field, object value) in new (string, object)[] { ("m_id", UINavContextId.InputSelection), ("m_controlGrid", new UINavControlGrid()), ("m_defaultNavActions", new UINavActionGroup()) })
            {
                typeof(UINavContext).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(context, value);
            }
            context.SetControls(schemes);
            // The cancel action uses the same EventTrigger that the view holds as its back
            // trigger.
            UINavTriggerAction cancel = back.AddComponent<UINavTriggerAction>();
            Wire(cancel, "m_trigger", back.GetComponent<EventTrigger>());
            context.DefaultActions.CancelAction = cancel;
            // Trigger adds one entry per action in this order: the controls view is hidden first,
            // then the nav context is reverted.
            Trigger(back, () => RRApplication.Instance.UI.Controls.SetViewVisible(false), context.RequestRevertContext);
        }

        /// <summary>An icon a pad button: of its six, PS4IconHelper shows the chosen one.</summary>
        private static void PadIcons(Transform p_parent, params PS4IconHelper.PS4Icon[] p_icons)
        {
            // Each icon gets its own object, named Icon plus the enum value, for example IconR1.
            foreach (PS4IconHelper.PS4Icon icon in p_icons)
            {
                GameObject go = Add("Icon" + icon, p_parent);
                PS4IconHelper helper = go.AddComponent<PS4IconHelper>();
                helper.ChosenIcon = icon;
                // All six texts are built for every icon, each wired to the field named after it
                // plus GO (for example R1GO), with the upper-cased name as its text (for example
                // CIRCLE). The helper's ChosenIcon decides which one shows.
                foreach (string name in new[] { "Circle", "Square", "Triangle", "X", "R1", "R2" })
                {
                    Wire(helper, name + "GO", AddText(name, go.transform, name.ToUpperInvariant()).gameObject);
                }
            }
        }
    }
}
