/*
 * Singleton that runs the level-up card choice. It shuffles the card prefabs, spawns four of them
 * under m_Target, and during a level-up reveals them one by one, rerolls duplicate picks and sets
 * tier covers. Each frame without a level-up, it prunes lower-tier upgrades, removes tier-1 cards
 * of a type that ManagerUpgrade counts above three, tops up small pools with cardRepeat, processes
 * the clicked card and rerolls every card's pick. The chosen asset leaves every pool and its next
 * tier joins them, so pools change across rounds.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManagerCards : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Transform m_Target;
    /// <summary>
    /// Prefabs to spawn from. ShuffleCards randomizes their order once in Start.
    /// </summary>
    [SerializeField] private List<Card> cards;
    /// <summary>
    /// Spawned card objects in reveal order. ShowCards indexes it directly, so it needs at least
    /// four entries.
    /// </summary>
    [SerializeField] private List<GameObject> instantiateCards = new List<GameObject>();
    [SerializeField] private List<Sprite> coverTier = new List<Sprite>();
    [SerializeField] private CardSO cardRepeat;
    /// <summary>
    /// Number of cards revealed in the current level-up, from 0 to 4. It is reset whenever no
    /// level-up is running.
    /// </summary>
    private int activeCards;
    private CardSO currentCard;
    /// <summary>
    /// Stays true once a level-up's picks are unique, so CompareCards does its work only once per
    /// level-up. It is reset between level-ups.
    /// </summary>
    private bool allcardsDifferent;
    /// <summary>
    /// Next prefab to spawn. It wraps with modulo, so with 3 prefabs four spawns use indices 0, 1,
    /// 2, 0.
    /// </summary>
    private int indexCard;


    [Header("Settings")]
    private float delayCards = 0.5f;
    private float currDelay;
    /// <summary>
    /// Number of stands gained. StandCounter raises it once per chosen tier-1 stand card, with
    /// canStandCont acting as the one-shot gate.
    /// </summary>
    private int _standCont;
    private bool canStandCont= true;
    private Dictionary<int, int> cardTypeCount = new Dictionary<int, int>();

    private static ManagerCards instance;

    public CardSO CurrentCard
    {
        set {currentCard = value;}
        get {return currentCard;}
    }

    public int StandCont
    {
        get {return _standCont;}
        set {_standCont = value;}
        
    }
    public static ManagerCards Instance
    {
        get {return instance;}
    }

    private void Awake()
    {
        // A second ManagerCards destroys its own GameObject and leaves the first instance in
        // place.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        ShuffleCards();
         
        for (int i = 0; i < 4; i++)
        {
            InstantiateCard();
        }
    }

    public void InstantiateCard()
    {
        GameObject card = Instantiate(cards[indexCard].gameObject, m_Target.position, Quaternion.identity, m_Target);
        instantiateCards.Add(card);

        indexCard = (indexCard + 1) % cards.Count;
    }

    void ShuffleCards()
    {
        int n = cards.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            Card temp = cards[k];
            cards[k] = cards[n];
            cards[n] = temp;
        }
    }

    private void Update()
    {
        if(GameManager.Instance.IsLevelUp == true)
        {
            if(activeCards < 4)
            {
                // The delay counts up only while fewer than four cards are shown.
                currDelay += Time.deltaTime;
                ShowCards();
            }

            // Both run on every level-up frame, so the first card's cover and text are set before
            // the card is revealed.
            CompareCards();
            CheckTier();
        }
        else
        {
            // This branch runs on every frame outside a level-up, not just once after a choice.
            RemoveTierLow();
            RemoveTypeCards();
            RepeatCard();
            RemoveElement();

            activeCards = 0;
            for (int i = 0; i < instantiateCards.Count; i++)
            {
                // Because this reroll repeats every frame between level-ups, the draw in place
                // when the next level-up starts is the one shown.
                instantiateCards[i].GetComponent<Card>().RandomCard = instantiateCards[i].GetComponent<Card>().GetRandomCardSO();
            }
            allcardsDifferent = false;
        }

    }

    private void ShowCards()
    {
        // Each reveal waits for more than 0.5 s of accumulated delay and then resets it, so the
        // cards appear at roughly 0.5, 1.0, 1.5 and 2.0 s.
        if(instantiateCards[activeCards] != null && currDelay > delayCards)
        {
            instantiateCards[activeCards].SetActive(true);
            activeCards++;
            currDelay = 0;

            OnCardSelectedGamepad();
        }
    }

    public void OnCardSelectedGamepad()
    {
        if(MenuManager.Instance != null)
        {
            // Always hands the first card to MenuManager, so gamepad focus starts there after each
            // reveal.
            MenuManager.Instance.OnCardSelect(instantiateCards[0]);
        }
    }

    /// <summary>
    /// For each card whose pool has more than four entries, redraws its pick while it equals a
    /// later card's pick. Any redraw forces a full new pass. Cards with four or fewer pool entries
    /// are never redrawn here.
    /// </summary>
    private void CompareCards()
    {
        while(!allcardsDifferent)
        {
            allcardsDifferent = true;
        
            for (int i = 0; i < instantiateCards.Count; i++)
            {
                if (instantiateCards[i].GetComponent<Card>().CardSO.Count > 4)
                {
                    for (int j = i+1; j < instantiateCards.Count; j++)
                    {
                        while (instantiateCards[i].GetComponent<Card>().RandomCard.Equals(instantiateCards[j].GetComponent<Card>().RandomCard))
                        {
                            
                            instantiateCards[i].GetComponent<Card>().RandomCard = instantiateCards[i].GetComponent<Card>().GetRandomCardSO();
                            
                            allcardsDifferent = false;
                        }    
                    }
                }
                
            }     
        }
        
    }

    /// <summary>
    /// Called each frame between level-ups. IsClick is cleared after handling, so each click is
    /// processed once. The chosen asset's first occurrence is removed from every card's pool. A
    /// tier-1 choice adds a new icon by type, while a higher tier only refreshes the tier text.
    /// </summary>
    public void RemoveElement()
    {
        foreach (var instantiateCard in instantiateCards)
        {
            if(instantiateCard.GetComponent<Card>().IsClick == true)
            {
                CurrentCard = instantiateCard.GetComponent<Card>().RandomCard;
                if(CurrentCard.tier < 2)
                {
                    // Only a tier-1 choice updates this gate. A stand card opens it and
                    // StandCounter closes it, so picking the same stand again at a higher tier
                    // adds no count.
                    canStandCont = currentCard.isStand;
                }

                foreach (var actualCard in instantiateCards)
                {
                    actualCard.GetComponent<Card>().CardSO.Remove(instantiateCard.GetComponent<Card>().RandomCard);
                }

                UpgradeTier();
                
                ManagerUpgrade.Instance.SetCard(currentCard);
                if(currentCard.tier < 2)
                {
                    if(currentCard.type == 0)
                    {
                        ManagerUpgrade.Instance.SetCardIconTypeZero(currentCard);
                    }
                    else if (currentCard.type == 1)
                    {
                        ManagerUpgrade.Instance.SetCardIconTypeOne(currentCard);
                    }
                }
                else
                {
                    ManagerUpgrade.Instance.UpdateTierText();
                }

                instantiateCard.GetComponent<Card>().IsClick = false;
            }

            
        }

        StandCounter();
    }

    /// <summary>
    /// Example: choosing tier-1 "attack" moves any tier-2 "attack" from each card's CardSOTierPlus
    /// into its CardSO.
    /// </summary>
    private void UpgradeTier()
    {
        foreach (var actualCard in instantiateCards)
        {
            for (int j = 0; j < actualCard.GetComponent<Card>().CardSOTierPlus.Count; j++)
            {
                if(actualCard.GetComponent<Card>().CardSOTierPlus[j].name == currentCard.name && 
                actualCard.GetComponent<Card>().CardSOTierPlus[j].tier == currentCard.tier + 1)
                {
                    actualCard.GetComponent<Card>().CardSO.Add(actualCard.GetComponent<Card>().CardSOTierPlus[j]);
                    actualCard.GetComponent<Card>().CardSOTierPlus.RemoveAt(j);

                }
            }
        }
    }

    /// <summary>
    /// Runs every frame, adding one cardRepeat per frame, so a pool of 2 reaches 4 after two
    /// frames.
    /// </summary>
    public void RepeatCard()
    {
        for (int i = 0; i < instantiateCards.Count; i++)
        {
            if(instantiateCards[i].GetComponent<Card>().CardSO.Count < 4)
            {
                instantiateCards[i].GetComponent<Card>().CardSO.Add(cardRepeat);
            }
        }   
    }

    /// <summary>
    /// Tiers 1 to 4 use coverTier[0] to coverTier[3]. Any other tier leaves the current sprite in
    /// place.
    /// </summary>
    private void CheckTier()
    {
        for (int i = 0; i < instantiateCards.Count; i++)
        {
            if(instantiateCards[i].GetComponent<Card>().RandomCard.tier == 1)
            {
                instantiateCards[i].GetComponent<Card>().CoverTier.sprite = coverTier[0];
            }
            if(instantiateCards[i].GetComponent<Card>().RandomCard.tier == 2)
            {
                instantiateCards[i].GetComponent<Card>().CoverTier.sprite = coverTier[1];
            }
            if(instantiateCards[i].GetComponent<Card>().RandomCard.tier == 3)
            {
                instantiateCards[i].GetComponent<Card>().CoverTier.sprite = coverTier[2];
            }
            if(instantiateCards[i].GetComponent<Card>().RandomCard.tier == 4)
            {
                instantiateCards[i].GetComponent<Card>().CoverTier.sprite = coverTier[3];
            }
        }
    }

    private void RemoveTypeCards()
    {
        // Once ManagerUpgrade counts four or more type-0 cards, tier-1 type-0 cards leave every
        // pool. Their higher tiers stay.
        if(ManagerUpgrade.Instance.GetTypeCard(0) > 3)
        {
            foreach (var instantiateCard in instantiateCards)
            {
                Card card = instantiateCard.GetComponent<Card>();
                if (card != null)
                {
                    // Walks backwards so that RemoveAt does not shift an unvisited entry into the
                    // index just checked.
                    for (int i = card.CardSO.Count - 1; i >= 0; i--)
                    {
                        if (card.CardSO[i].type == 0 && card.CardSO[i].tier == 1)
                        {
                            card.CardSO.RemoveAt(i);
                        }
                    }
                }
            }
        }

        if(ManagerUpgrade.Instance.GetTypeCard(1) > 3)
        {
            foreach (var instantiateCard in instantiateCards)
            {
                Card card = instantiateCard.GetComponent<Card>();
                if (card != null)
                {
                    for (int i = card.CardSO.Count - 1; i >= 0; i--)
                    {
                        if (card.CardSO[i].type == 1 && card.CardSO[i].tier == 1)
                        {
                            card.CardSO.RemoveAt(i);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// For two entries sharing a name, removes the lower tier. Example: with [attack t1, attack
    /// t2], i=1 and j=0 matches and t1 is dropped. The break limits removal to one entry per outer
    /// index per frame.
    /// </summary>
    private void RemoveTierLow()
    {
        if(ManagerUpgrade.Instance.Cards.Count > 0)
        {
            for (int i = 0; i < ManagerUpgrade.Instance.Cards.Count; i++)
            {
                for (int j = 0; j < ManagerUpgrade.Instance.Cards.Count; j++)
                {
                    if(ManagerUpgrade.Instance.Cards[i].name == ManagerUpgrade.Instance.Cards[j].name
                    && ManagerUpgrade.Instance.Cards[i].tier > ManagerUpgrade.Instance.Cards[j].tier)
                    {
                        ManagerUpgrade.Instance.Cards.RemoveAt(j);
                        break;
                    }
                }
            }
        }
    }

    private void StandCounter()
    {
        // currentCard is null before the first choice, so no count is added until something is
        // picked.
        if(currentCard != null && canStandCont == true)
        {
            StandCont++;
            canStandCont = false;
        }
        
    }
    
    public void DestroyAllCards()
    {
        foreach (GameObject card in instantiateCards)
        {
            Destroy(card); 
        }
        // Clearing the list and count lets InstantiateCard rebuild the set. indexCard is not
        // reset, so spawning continues from the next prefab in order.
        instantiateCards.Clear();
        activeCards = 0;
    }
}
