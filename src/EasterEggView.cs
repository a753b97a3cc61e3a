/*
 * Steps through a list of cards with animations and shows a map button after the last card.
 * ShowFirst must finish before ShowNext and ShowPrevious do anything. m_showingCR blocks new steps
 * while a transition coroutine runs. Each step first hides the current card and then shows its
 * neighbour. Going back plays the opposite clip in reverse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EasterEggView : MonoBehaviour {

    private const string c_cardInAnimation = "card_in"; 
    private const string c_cardOutAnimation = "card_out";
	[SerializeField]private List<GameObject> m_rawCardList;
    [SerializeField]private GameObject m_mapButton;

    private List<EasterEggCard> m_cardList;
    /// <summary>
    /// Index of the card on screen. It changes as soon as a step starts, before the animations
    /// finish.
    /// </summary>
    private int m_currentIndex;

    private bool m_shownFirst;
    private bool m_showingNext;

    private Coroutine m_showingCR;

    void Awake()
    {
        m_cardList = new List<EasterEggCard>();
        m_rawCardList.ForEach(go => m_cardList.Add(new EasterEggCard(go)));
        m_showingCR = null;
        m_currentIndex = 0;
    }

    class EasterEggCard
    {
        public EasterEggCard(GameObject p_parent)
        {
            Root = p_parent;
            Animation = p_parent.GetComponent<Animation>();
        }

        public GameObject Root { get; private set; }

        public Animation Animation { get; private set; }
    }

    public void ShowFirst()
    {
        m_showingCR = StartCoroutine(ShowFirstCR());
    }
    
    IEnumerator ShowFirstCR()
    {
        // Not blocked while another transition runs, unlike ShowNext and ShowPrevious.
        yield return StartCoroutine(ShowCard(m_cardList[0]));
        m_shownFirst = true;
        m_showingCR = null;
        yield break;
    }

    public void ShowNext()
    {
        if (!m_shownFirst || m_showingCR != null)
        {
            return;
        }
        // On the last card there is no next card, so the map button appears instead. With 3 cards
        // this happens at index 2.
        if (m_currentIndex + 1 >= m_rawCardList.Count)
        {
            ShowMapButton();
            return;
        }
        // The post-increment passes the old index, so the coroutine hides card p_index and shows
        // p_index + 1.
        m_showingCR = StartCoroutine(ShowNextCR(m_currentIndex++));
    }

    IEnumerator ShowNextCR(int p_index)
    {
        yield return StartCoroutine(HideCard(m_cardList[p_index]));
        yield return StartCoroutine(ShowCard(m_cardList[p_index + 1]));
        m_showingCR = null;
        yield break;
    }

    public void ShowPrevious()
    {
        if (!m_shownFirst || m_showingCR != null)
        {
            return;
        }
        // Leaving the last card hides the map button, even when there is no earlier card to go to.
        if (m_currentIndex == m_rawCardList.Count - 1)
        {
            HideMapButton();
        }
        if (m_currentIndex - 1 < 0)
        {
            return;
        }
        m_showingCR = StartCoroutine(ShowPreviousCR(m_currentIndex--));
    }

    IEnumerator ShowPreviousCR(int p_index)
    {
        // Hiding in reverse plays card_in backwards and showing plays card_out backwards, so a
        // backward step looks like a forward step undone.
        yield return StartCoroutine(HideCard(m_cardList[p_index], true));
        yield return StartCoroutine(ShowCard(m_cardList[p_index - 1], true));
        m_showingCR = null;
        yield break;
    }

    IEnumerator ShowCard(EasterEggCard p_card, bool p_reverse = false)
    {
        p_card.Root.SetActive(true);
        string animation = p_reverse ? c_cardOutAnimation : c_cardInAnimation;
        SetAnimationDirection(p_card.Animation[animation], p_reverse);
        p_card.Animation.Play(animation);
        while (p_card.Animation.IsPlaying(animation))
        {
            yield return null;
        }
        yield break;
    }

    IEnumerator HideCard(EasterEggCard p_card, bool p_reverse = false)
    {
        // A card that is already inactive is skipped with no animation.
        if (p_card.Root.activeSelf)
        {
            string animation = p_reverse ? c_cardInAnimation : c_cardOutAnimation;
            SetAnimationDirection(p_card.Animation[animation], p_reverse);
            p_card.Animation.Play(animation);
            while (p_card.Animation.IsPlaying(animation))
            {
                yield return null;
            }
            p_card.Root.SetActive(false);
        }
        yield break;
    }

    void SetAnimationDirection(AnimationState p_state, bool p_reverse)
    {
        if (p_reverse)
        {
            // A backward clip starts at its end and runs at speed -1.
            p_state.normalizedTime = 1.0f;
            p_state.speed = -1.0f;
        }
        else
        {
            p_state.normalizedTime = 0.0f;
            p_state.speed = 1.0f;
        }
    }

    void ShowMapButton()
    {
        if (!m_mapButton.activeSelf)
        {
            m_mapButton.SetActive(true);
        }
        // m_showingNext stops a second call from restarting the button animation.
        if (m_showingNext)
        {
            return;
        }
        m_showingNext = true;
        var animation = m_mapButton.GetComponent<Animation>();
        var animationState = animation["next_button"];
        // Near the start it plays from 0. Otherwise it carries on forward from its current time,
        // for example after being cut off while hiding.
        animationState.normalizedTime = animationState.normalizedTime < 0.1f ? 0.0f : animationState.normalizedTime;
        animationState.speed = 1.0f;
        animation.Play("next_button");
    }

    void HideMapButton()
    {
        if (!m_showingNext)
        {
            return;
        }
        m_showingNext = false;
        var animation = m_mapButton.GetComponent<Animation>();
        var animationState = animation["next_button"];
        // Near either end it starts from the end and plays backwards. A time between 0.1 and 0.95
        // reverses from where it is.
        animationState.normalizedTime = animationState.normalizedTime < 0.1f || animationState.normalizedTime > 0.95f ? 1.0f : animationState.normalizedTime;
        animationState.speed = -1.0f;
        animation.Play("next_button");
    }
}
