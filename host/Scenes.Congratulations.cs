using System;
using System.Linq;
using System.Reflection;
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
        /// <summary>
        /// The congratulations for a cup: title, tokens, the finished and the 100% banners, the four score cards, and the
        /// button on to the map. The race end hands the cup over; started on its own, the scene gets the cup the profile
        /// has pending, as the race end would have handed it over.
        /// </summary>
        private static void Congratulations()
        {
            if (string.IsNullOrEmpty(StaticData.CongratulationsCupId))
            {
                StaticData.CongratulationsCupId = UserProfilePersistence.Instance.UserProfile.CongratsPending.FirstOrDefault();
            }
            Add("EventSystem", null, typeof(EventSystem));
            Add("Localization", null, typeof(LocalizationInitializer));
            Transform canvas = Add("Canvas", null).transform;
            Transform screen = Add("Congratulations", canvas).transform;
            CongratulationsView view = screen.gameObject.AddComponent<CongratulationsView>();
            Wire(view, "m_title", AddText("Title", screen, string.Empty));
            Wire(view, "m_coinCount", AddText("Tokens", screen, string.Empty));
            object status = Nested(view, "m_status");
            Banner(Nested(status, "Finished"), Add("Finished", screen).transform, true);
            Banner(Nested(status, "Completed100"), Add("Completed100", screen).transform, false);
            object cards = Nested(view, "m_cards");
            Transform cardsParent = Add("Cards", screen).transform;
            foreach (string name in new[] { "Trophies", "ProScores", "Cars", "Upgrades" })
            {
                Transform card = Add(name, cardsParent).transform;
                object scoreCard = Nested(cards, name);
                Wire(scoreCard, "Parent", card);
                Wire(scoreCard, "Title", AddText("Title", card, string.Empty));
                Wire(scoreCard, "Amount", AddText("Amount", card, string.Empty));
                Wire(scoreCard, "Total", AddText("Total", card, string.Empty));
            }
            Player.Fill(view);
            GameObject next = Add("Continue", canvas, typeof(Button), typeof(LoadingAssist), typeof(UINavControl));
            next.GetComponent<Button>().onClick.AddListener(() => next.GetComponent<LoadingAssist>().GoToMap());
            NavScene(canvas, "Continue");
        }

        /// <summary>The nav manager of a scene (RRScene starts it) with its one context on the canvas: a row of controls a string of their paths.</summary>
        private static UINavContext NavScene(Transform p_canvas, params string[] p_rows)
        {
            UINavContext context = NavContext(p_canvas.gameObject, UINavContextId.None, null, p_rows);
            Wire(p_canvas.gameObject.AddComponent<UINavContextManager>(), "m_initialContext", context);
            p_canvas.gameObject.AddComponent<RRScene>();
            return context;
        }

        /// <summary>A banner's texts; the finished one reads its description ("You finished") before the cup's name.</summary>
        private static void Banner(object p_status, Transform p_parent, bool p_descriptionFirst)
        {
            Wire(p_status, "Parent", p_parent);
            if (p_descriptionFirst)
            {
                Wire(p_status, "CupDescription", AddText("CupDescription", p_parent, string.Empty));
            }
            Wire(p_status, "CupName", AddText("CupName", p_parent, string.Empty));
            if (!p_descriptionFirst)
            {
                Wire(p_status, "CupDescription", AddText("CupDescription", p_parent, string.Empty));
            }
        }

        /// <summary>Sets a field holding a [Serializable] class to a new object of it, as the scene's data does, and returns that object.</summary>
        private static object Nested(object p_target, string p_field)
        {
            object value = Activator.CreateInstance(p_target.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FieldType);
            Wire(p_target, p_field, value);
            return value;
        }
    }
}
