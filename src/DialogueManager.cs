/*
 * Plays a dialogue asset one sentence at a time with a typewriter effect. Start applies the
 * asset's sprite and animator, then StartDialogue loads the sentences for the current language,
 * may freeze the player, and shows the first one. When a sentence finishes typing, the next one
 * follows after a second or the next button appears. An empty queue fires the end event, whose
 * targets can be the public helpers here, such as restoring player speed or loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogueManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] protected TextMeshProUGUI dialogueText;
    [SerializeField] protected GameObject nextButton;
    [SerializeField] protected DialogueSO dialogueSO;
    [SerializeField] protected Image spriteImage;
    [SerializeField] protected Animator animator;

    [Header("Settings")]
    [SerializeField] protected bool autoAdvance;
    [SerializeField] protected bool canPlayerPaused;
    /// <summary>
    /// Speed stored by PlayerStoped for PlayerCanMove to put back; it stays 0 until PlayerStoped
    /// has stored a value.
    /// </summary>
    private float playerSpeed;

    [Header("End Dialogue Actions")]
    [SerializeField] private UnityEvent onDialogueEnd;

    protected Queue<string> sentences;
    protected Coroutine typingCoroutine;
    protected bool isTyping;
    protected string currentSentence;
    protected int currentSentenceIndex;

    protected List<Sprite> sentenceImages = new List<Sprite>();

    void Start()
    {
        sentences = new Queue<string>();
        ApplySO();
        StartDialogue();
    }


    protected virtual void ApplySO()
    {
        if (animator != null)
        {
            animator.runtimeAnimatorController = dialogueSO.anim;
        }
        if (spriteImage != null)
        {
            spriteImage.sprite = dialogueSO.sprite;
        }
    }


    public void StartDialogue()
    {
        string currentLanguage = LocalizationManager.Instance.GetCurrentLanguage();
        // The out parameter replaces sentenceImages, so UpdateSentenceImage can pick one image per
        // sentence by its index.
        List<string> localizedSentences = dialogueSO.GetLocalizedSentences(currentLanguage, out sentenceImages);

        sentences.Clear(); // Limpiar frases anteriores
        foreach (var sentence in localizedSentences)
        {
            sentences.Enqueue(sentence);
        }

        PlayerStoped();

        currentSentenceIndex = 0;
        DisplayNextSentence();
    }
    public void DisplayNextSentence()
    {
        // An empty queue ends the dialogue, so a language with no sentences fires the end event at
        // once.
        if (sentences.Count == 0)
        {
            EndCutscene();
            return;
        }

        currentSentence = sentences.Dequeue();

        if (typingCoroutine != null)
            StopCoroutine(typingCoroutine);

        UpdateSentenceImage(currentSentenceIndex);
        
        typingCoroutine = StartCoroutine(TypeSentence(currentSentence));

        currentSentenceIndex++;
    }

    protected void UpdateSentenceImage(int index)
    {
        if (spriteImage == null)
            return;

        // Example with three images: indexes 0 to 2 show their own image and index 3 falls back to
        // the asset's sprite. A single image is shown for every sentence, and a null or empty list
        // uses the asset's sprite.
        if (sentenceImages != null && sentenceImages.Count > 0)
        {
            if (sentenceImages.Count > 1 && index < sentenceImages.Count)
            {
                spriteImage.sprite = sentenceImages[index];
            }
            else if (sentenceImages.Count == 1)
            {
                spriteImage.sprite = sentenceImages[0];
            }
            else 
            {
                spriteImage.sprite = dialogueSO.sprite;
            }
        }
        else
        {
            spriteImage.sprite = dialogueSO.sprite;
        }

        spriteImage.enabled = (spriteImage.sprite != null);
    }
    

    public IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = "";
        isTyping = true;

        // One character is added every 0.045 seconds, so 20 characters take about 0.9 seconds.
        // Input is read only on the frame each wait ends, and a press fills in the whole sentence.
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            yield return new WaitForSeconds(0.045f);

            if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
            {
                dialogueText.text = sentence;
                break;
            }
        }

        isTyping = false;

        // With autoAdvance, DisplayNextSentence is called again after a one-second pause, chaining
        // through the queue until the end event fires.
        if (autoAdvance)
        {
            yield return new WaitForSeconds(1f);
            DisplayNextSentence();
        }

        else if (nextButton != null)
        {
            nextButton.SetActive(true);
        }
    }

    // Esto acelerara el texto.
    void Update()
    {
        if (!autoAdvance)
        {
            if (isTyping && InputManager.GetActionInput() || isTyping && Input.GetMouseButtonDown(0))
            {
                dialogueText.text = currentSentence;
                StopCoroutine(typingCoroutine);
                isTyping = false;
                nextButton.SetActive(true);
            }

            // Runs every frame: with a gamepad the next button keeps the selection, otherwise the
            // menu selection is cleared.
            OnSetSelectedNextButton();
        }
    }

    protected void OnSetSelectedNextButton()
    {
        if (MenuManager.Instance.OnGamepad)
        {
            MenuManager.Instance.OnSetSelected(nextButton);
        }
        else
        {
            MenuManager.Instance.OnNullMenu();
        }
    }    
    
    protected void EndCutscene()
    {
        // The actions wired to this event decide what follows the dialogue, for example
        // PlayerCanMove or SceneLoaderLoadScene.
        onDialogueEnd.Invoke();
    }


    public void OnNextButtonPressed()
    {
        ManagerSound.Instance.PlayAudioClick();
        nextButton.SetActive(false);
        DisplayNextSentence();
    }

    protected virtual void PlayerStoped()
    {
        // The player is paused only when canPlayerPaused is set and a player exists, and
        // PlayerCanMove restores speed under the same condition.
        if (PlayerBehaviour.Instance != null && canPlayerPaused)
        {
            playerSpeed = PlayerBehaviour.Instance.GetSpeed();
            PlayerBehaviour.Instance.SetSpeed(0);
        }
    }

    public void SceneLoaderLoadScene(string scene)
    {
        SceneLoader.Instance.LoadScene(scene);
    }
    public void OnActiveObject(bool active)
    {
        gameObject.SetActive(active);
    }
    public void TutorialSave(string key)
    {
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
    }
    public void PlayerCanMove()
    {
        if (PlayerBehaviour.Instance != null && canPlayerPaused)
        {
            PlayerBehaviour.Instance.SetSpeed(playerSpeed);
        }       
    }
    public void SelectedCardGamePad()
    {
        if(ManagerCards.Instance != null)
        {
            ManagerCards.Instance.OnCardSelectedGamepad();
        }
    }
    
}
