/*
 * Runs a freed NPC's dialogue on top of DialogueManager. Start records the player's speed, picks a
 * random DialogueSO, copies the NPC's animation data and begins the dialogue. While the dialogue
 * runs, Update keeps the player stopped and UpgradeController paused, and lets a press skip the
 * typing. DropIten ends the encounter by spawning a coin or food, giving the gun back, resuming
 * and destroying the NPC object.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcDialogueController : DialogueManager
{
    [Header("Dialogues")]
    [SerializeField]
    private List<DialogueSO> dialogueSOList = new List<DialogueSO>();

    [Header("Prefabs")]
    [SerializeField]
    private GameObject foodPrefab;

    [SerializeField]
    private GameObject coinPrefab;
    [SerializeField]
    private GameObject npcPrefab;

    [SerializeField]
    private NpcSO npcSO;

    /// <summary>
    /// Saved in Start and restored by PlayerCanMoveInGame; if no player exists at Start, the
    /// inspector value is kept.
    /// </summary>
    [SerializeField]
    private float currentPlayerSpeed;

    private int randomValue;

    private void Start()
    {
        if (PlayerBehaviour.Instance != null)
        {
            currentPlayerSpeed = PlayerBehaviour.Instance.GetSpeed();
        }
        // The bound uses <=, so the list is shuffled Count + 1 times; an empty list still gets one
        // pass that swaps nothing.
        for (int i = 0; i <= dialogueSOList.Count; i++)
        {
            Shuffle(dialogueSOList);
        }
        dialogueSO = GetRandomDialogueSO();
        sentences = new Queue<string>();

        // The serialized npcSO is replaced by the one on npcPrefab's NpcController, so that
        // component must be present.
        npcSO = npcPrefab.GetComponent<NpcController>().npcSO;

        ApplySO();

        StartDialogue();
        // Integer Range excludes the maximum, giving 0 to 9; DropIten turns 6 to 9 into a coin (4
        // in 10) and 0 to 5 into food (6 in 10).
        randomValue = UnityEngine.Random.Range(0, 10);
    }
    protected override void ApplySO()
    {
        animator.runtimeAnimatorController = npcSO.animFrame;
    }
    private DialogueSO GetRandomDialogueSO()
    {
        if (dialogueSOList == null || dialogueSOList.Count == 0)
        {
            return null;
        }
        int randomIndex = UnityEngine.Random.Range(0, dialogueSOList.Count);

        return dialogueSOList[randomIndex];
    }
    private void Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        // Fisher–Yates shuffle: for 3 items, index 2 swaps with one of 0 to 2, then index 1 swaps
        // with one of 0 to 1.
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            T temp = list[k];
            list[k] = list[n];
            list[n] = temp;
        }
    }
    private void Update()
    {
        PlayerStoped();
        if (!autoAdvance)
        {
            // A press while typing shows the whole sentence at once, stops the typing coroutine
            // and reveals the next button.
            if ((isTyping && InputManager.GetActionInput()) || (isTyping && Input.GetMouseButtonDown(0)))
            {
                dialogueText.text = currentSentence;
                StopCoroutine(typingCoroutine);
                isTyping = false;
                nextButton.SetActive(true);
            }
            // Set on every frame, so IsTimePaused stays true for the whole dialogue until DropIten
            // clears it.
            PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused = true;
            OnSetSelectedNextButton();
        }
    }
    protected override void PlayerStoped()
    {
        if (PlayerBehaviour.Instance != null && canPlayerPaused)
        {
            PlayerBehaviour.Instance.SetSpeed(0f);
        }
    }
    public void PlayerCanMoveInGame()
    {
        if (PlayerBehaviour.Instance != null && canPlayerPaused)
        {
            PlayerBehaviour.Instance.SetSpeed(currentPlayerSpeed);
        }
    }
    public void DropIten()
    {
        if (randomValue > 5)
        {
            Instantiate(coinPrefab, npcPrefab.transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(foodPrefab, npcPrefab.transform.position, Quaternion.identity);
        }
        // npcPrefab is treated as a live scene object here: its position places the drop, its
        // DetectPlayerRaycast gives the gun back, and it is destroyed afterwards.
        npcPrefab.GetComponent<DetectPlayerRaycast>().SetGunPlayer(true);
        PlayerBehaviour.Instance.GetComponent<UpgradeController>().IsTimePaused = false;
        Destroy(npcPrefab);
    }
}
