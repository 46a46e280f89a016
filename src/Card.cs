/*
 * Runs one level-up choice card. At start it shuffles its pool of card assets, draws one at
 * random, then removes locked cards from the pool when their PlayerPrefs unlock value is below 1.
 * While GameManager reports a level-up, Update copies the drawn asset's fields into the card,
 * shows the localized text, and plays a short reveal: the front stays hidden until steamTime
 * seconds have passed. When the level-up ends, the object turns itself off. Input handlers react
 * only after the reveal. A click applies the card's effect to the player, may spawn or upgrade a
 * stand, and clears the level-up and pause flags. ManagerCards then reads IsClick to learn which
 * card was chosen.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Card : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    /// <summary>
    /// ManagerCards sets this image's sprite from the drawn card's tier (tiers 1 to 4).
    /// </summary>
    [SerializeField] private Image coverTier;
    
    [Header("References")]
    [SerializeField] private List<CardSO> cardSO = new List<CardSO>();
    /// <summary>
    /// Higher-tier assets held back here; ManagerCards.UpgradeTier moves an entry into CardSO once
    /// its lower tier is chosen.
    /// </summary>
    [SerializeField] private List<CardSO> cardSOTierPlus = new List<CardSO>();
    [SerializeField] private Button button;
    
    [Header("Card Stettings")]
    [SerializeField] private Image icon;
    [SerializeField] private Sprite iconSprite;
    /// <summary>
    /// Copied from RandomCard.name each level-up frame and matched in OnClick's switch against
    /// effect names such as "attack".
    /// </summary>
    [SerializeField] private string name;
    [SerializeField] private float value;
    [SerializeField] private int type;
    [SerializeField] private int tier;
    [SerializeField] private string description;
    [SerializeField] private bool isStand;
    [SerializeField] private GameObject stand;
    [SerializeField] private int randomIndex;
    [SerializeField] private TextMeshProUGUI descriptionText;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private Image imageBg;
    [SerializeField] private RectTransform _card;
    [SerializeField] private int id;
    [SerializeField] private CardSO randomCard;
    
    [Header("Animation Settings")]
    [SerializeField] private float steamTime = 0.55f;
    /// <summary>
    /// Seconds since the current level-up began. It is reset to 0 when the level-up ends. Every
    /// input handler requires it to be strictly greater than steamTime.
    /// </summary>
    [SerializeField] private float currSteam;
    [SerializeField] private GameObject front;
    
    /// <summary>
    /// Set on pointer down or click and cleared on pointer exit or deselect.
    /// ManagerCards.RemoveElement treats a true value as this card being chosen, then resets it.
    /// </summary>
    [SerializeField] private bool isClick;

    public CardSO RandomCard 
    {
        get {return randomCard;}
        set {randomCard = value;}
    }

    public bool IsClick
    {
        set {isClick = value;}
        get {return isClick;}
    }

    public List<CardSO> CardSO
    {
        set {cardSO = value;}
        get {return cardSO;}
    }

    public List<CardSO> CardSOTierPlus
    {
        set {cardSOTierPlus = value;}
        get {return cardSOTierPlus;}
    }

    public Image CoverTier
    {
        set {coverTier = value;}
        get {return coverTier;}
    }
    
    void Start()
    {   
        // The condition is <=, so the pool is fully shuffled Count + 1 times, for example 6 passes
        // for 5 assets.
        for (int i = 0; i <= CardSO.Count; i++)
        {
            Shuffle(CardSO);
        }
        // The draw happens before CardsShop filters the pool, so this first pick comes from the
        // unfiltered list.
        RandomCard = GetRandomCardSO();
        CardsShop();

        button.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Returns null for a null or empty pool. Otherwise it picks a uniform index. Random.Range with
    /// int bounds excludes the upper bound, so with 5 assets randomIndex is 0 to 4.
    /// </summary>
    public CardSO GetRandomCardSO()
    {
        if (CardSO == null || CardSO.Count == 0)
        {
            return null; 
        }
        
        randomIndex = Random.Range(0, CardSO.Count);
        return CardSO[randomIndex]; 
    }

    /// <summary>
    /// Fisher–Yates shuffle. n walks from the last index down to 1, and each step swaps slot n with
    /// a random slot k in 0..n. For 3 items: n=2 swaps with k in 0..2, then n=1 swaps with k in
    /// 0..1.
    /// </summary>
    private void Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }  
    
    /// <summary>
    /// Maps card asset names to PlayerPrefs unlock keys. An unset key reads as 0, so its cards are
    /// removed. RemoveAll drops every pool entry with that name, whatever its tier, but leaves
    /// CardSOTierPlus untouched.
    /// </summary>
    private void CardsShop()
    {
        Dictionary<string,string> cardsPreferences = new Dictionary<string, string>();
        cardsPreferences.Add("Dragon Zeppelin","Stand_DragonZeppelin");
        cardsPreferences.Add("Thunder Rose","Stand_ThunderRose");
        cardsPreferences.Add("Pheonix Riffs","Stand_PheonixRiffs");
        cardsPreferences.Add("Shadow Whisper","Stand_ShadowWhisper");
        cardsPreferences.Add("Fire Bullet","Card_FireBullet");

        foreach(var cardPreference in cardsPreferences)
        {
            if(PlayerPrefs.GetInt(cardPreference.Value) < 1)
            {
                CardSO.RemoveAll(card => card.name == cardPreference.Key);
            }
        }
        
    }

    private void Update()
    {
        // Runs every frame of a level-up, so the card always shows the current RandomCard,
        // including a reroll made by ManagerCards.CompareCards.
        if(GameManager.Instance.IsLevelUp == true)
        {
            if(RandomCard != null)
            {
                description = RandomCard.description;
                iconSprite = RandomCard.iconCard;
                name = RandomCard.name;
                value = RandomCard.value;
                tier = RandomCard.tier;
                type = RandomCard.type;
                DisplayCardText(RandomCard);

                isStand = RandomCard.isStand;

                icon.sprite = iconSprite;
            }

            currSteam += Time.deltaTime;

            // With steamTime 0.55, a card 0.3 s into the level-up is 92x133 with its front hidden.
            // From 0.55 s on it is 55x89 with the front shown.
            if(currSteam < steamTime)
            {
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(92f, 133f);
                front.SetActive(false);
            }
            else
            {
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(55f, 89f);
                front.SetActive(true);
            }

        }
        else
        {
            // Resetting the timer makes the reveal replay on the next level-up. Turning the object
            // off stops this Update until ManagerCards.ShowCards turns it back on.
            currSteam = 0;
            gameObject.SetActive(false);
        }
    }
    

    /// <summary>
    /// Uses LocalizationManager's current language. CardSO supplies the "en" or first-entry text
    /// when that language has no entry.
    /// </summary>
    private void DisplayCardText(CardSO cardSO)
    {
        string currentLanguage = LocalizationManager.Instance.GetCurrentLanguage();

        nameText.text = cardSO.GetLocalizedName(currentLanguage);
        descriptionText.text = cardSO.GetLocalizedDescription(currentLanguage);
    }

    public void OnClick()
    {
        if(currSteam > steamTime)
        {
            isClick = true;
            // Names outside these cases, such as stand cards, change no stat. "Reapet" grants 50
            // coins instead.
            switch (name)
            {
                case "attack":
                    SetAttack(value);
                    break;
                case "health":
                    SetHealth(value);
                    break;
                case "speed":
                    SetSpeed(value);
                    break;
                case "defense":
                    SetDefense(value);
                    break;
                case "Reapet":
                    ScoreManager.Instance.AddCoins(50);
                    break;
                default:
                    break;
            }

            if(isStand == true)
            {
                SetStand();
            }

            
            // Restores the normal scale and colour so the card is not left highlighted.
            _card.localScale = new Vector3(5f, 5f, 5f);
            imageBg.color = Color.white;
            // Clearing IsLevelUp hides every card on its next Update and lets ManagerCards process
            // the chosen card.
            GameManager.Instance.IsLevelUp = false;
            GameManager.Instance.IsPause = false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(currSteam > steamTime)
        {
            // Enlarges the card from 5 to 5.5 and tints its background yellow. OnPointerExit and
            // OnDeselect undo this.
            _card.localScale = new Vector3(5.5f, 5.5f, 5.5f);
            imageBg.color = Color.yellow;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(currSteam > steamTime)
        {
            _card.localScale = new Vector3(5f, 5f, 5f);
            imageBg.color = Color.white;
            // Leaving the card clears the press flag, so a press that is not followed by a click
            // on this card does not count as a choice.
            isClick = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(currSteam > steamTime)
        {
            isClick = true;
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (currSteam > steamTime)
        {
            _card.localScale = new Vector3(5.5f, 5.5f, 5.5f);
            imageBg.color = Color.yellow;
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (currSteam > steamTime)
        {
            _card.localScale = new Vector3(5f, 5f, 5f);
            imageBg.color = Color.white;
            isClick = false;
        }
    }

    private void SetAttack(float value)
    {
        PlayerBehaviour.Instance.AddAttack(value);
    }
    /// <summary>
    /// Health is raised by a flat amount, for example 80 + 20 = 100.
    /// </summary>
    private void SetHealth(float value)
    {
        PlayerBehaviour.Instance.SetHealth(PlayerBehaviour.Instance.GetHealth() + value);
    }
    private void SetSpeed(float value)
    {
        // Speed grows by a fraction of itself. With speed 4 and value 0.25 the new speed is 4 + 1
        // = 5.
        PlayerBehaviour.Instance.SetSpeed(PlayerBehaviour.Instance.GetSpeed()  + (PlayerBehaviour.Instance.GetSpeed() * value));
    }

    private void SetDefense(float value)
    {
        PlayerBehaviour.Instance.SetDefense(PlayerBehaviour.Instance.GetDefense() + value);
    }

    /// <summary>
    /// A tier-1 card assigns the card's standSO to the StandBehaviour on the stand prefab, then
    /// spawns the prefab at the player's first stand point. A higher tier finds each StandBehaviour
    /// in the scene with the same standType and sets its CardTier.
    /// </summary>
    private void SetStand()
    {
        if(randomCard.tier == 1)
        {
            stand = RandomCard.stand;
            stand.GetComponent<StandBehaviour>().StandSO = randomCard.standSO;
        }

        if(randomCard.tier > 1)
        {
            foreach (StandBehaviour standBehaviour in FindObjectsOfType<StandBehaviour>())
            {
                if(standBehaviour.standType == randomCard.standSO.standType)
                {
                    standBehaviour.CardTier = randomCard.tier;
                }
            }
        }

       
        if (stand != null && randomCard.tier == 1)
        {
            Instantiate(stand, PlayerBehaviour.Instance.standPoint[0].position, Quaternion.identity);
        }
    }
}
