/*
 * Builds the card viewer scene: three inactive cards, each with in and out animation clips, next
 * and previous buttons that page the EasterEggView, and a hidden map button with its own clip. The
 * view gets the cards and the map button through its fields. The Intro object's SceneStart calls
 * ShowFirst when its Start runs, not while the scene is being built.
 */
using System.Collections.Generic;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        private const int c_easterEggCards = 3;

        /// <summary>The card viewer: cards paged with next and previous, then the button back to the map.</summary>
        private static void EasterEgg()
        {
            Add("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
            Transform canvas = Add("Canvas", null).transform;
            EasterEggView view = Add("EasterEgg", canvas, typeof(EasterEggView)).GetComponent<EasterEggView>();
            List<GameObject> cards = new List<GameObject>();
            for (int i = 1; i <= c_easterEggCards; i++)
            {
                // Makes cards named Card1 to Card3, each with a text such as "CARD 2 OF 3" and two
                // half-second clips named card_in and card_out. Each card starts inactive.
                GameObject card = Add("Card" + i, view.transform, typeof(Animation));
                AddText("Text", card.transform, "CARD " + i + " OF " + c_easterEggCards);
                card.GetComponent<Animation>().AddClip(new AnimationClip("card_in", 0.5f), "card_in");
                card.GetComponent<Animation>().AddClip(new AnimationClip("card_out", 0.5f), "card_out");
                card.SetActive(false);
                cards.Add(card);
            }
            Button next = Add("Next", canvas, typeof(Button), typeof(UINavControl)).GetComponent<Button>();
            next.onClick.AddListener(view.ShowNext);
            Button previous = Add("Previous", canvas, typeof(Button), typeof(UINavControl)).GetComponent<Button>();
            previous.onClick.AddListener(view.ShowPrevious);
            GameObject map = Add("Map", canvas, typeof(Button), typeof(Animation), typeof(LoadingAssist), typeof(UINavControl));
            map.GetComponent<Animation>().AddClip(new AnimationClip("next_button", 0.3f), "next_button");
            map.GetComponent<Button>().onClick.AddListener(() => map.GetComponent<LoadingAssist>().GoToMap());
            // The map button starts inactive, like the cards, and is handed to the view below.
            map.SetActive(false);
            Wire(view, "m_rawCardList", cards);
            Wire(view, "m_mapButton", map);
            // Two navigation rows: Previous beside Next, then Map below them. Navigation begins on
            // Next rather than on the first control.
            NavScene(canvas, "Previous Next", "Map").InitialControl = next.GetComponent<UINavControl>();
            Add("Intro", null, typeof(SceneStart)).GetComponent<SceneStart>().OnStart.AddListener(view.ShowFirst);
        }
    }
}
