/*
 * Displays one wanted NPC's name, portrait and bounty on a UI poster. Setup fills it from an asset
 * plus an extra reward, and UpdateReward raises the total and saves it to PlayerPrefs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WantedPoster : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI npcNameText;
    [SerializeField] private Image npcImage;
    [SerializeField] private TextMeshProUGUI rewardText;

    [SerializeField] private WantedNPCSO wantedSO;
    public bool canUseSO;

    private int currentReward;

    private void Start()
    {
        // Se  o NPC destravar, output serve para  poder atualizar o conteúdo
        if (canUseSO && wantedSO != null)
        {
            int updatedReward = PlayerPrefs.GetInt(wantedSO.npcName + "_Reward", wantedSO.baseReward);
            // Passing the saved value minus the base lets Setup add the base back: saved 150 and
            // base 100 give 50, shown as 150.
            Setup(wantedSO, updatedReward - wantedSO.baseReward);
        }
    }

    public void Setup(WantedNPCSO npc, int additionalReward)
    {
        npcNameText.text = npc.npcName;
        npcImage.sprite = npc.npcImage;
        currentReward = npc.baseReward + additionalReward;
        UpdateRewardText();
    }

    public void UpdateReward(int additionalReward)
    {
        currentReward += additionalReward;
        // The key comes from the displayed name, so Setup must run first.
        PlayerPrefs.SetInt(npcNameText.text + "_Reward", currentReward);
        UpdateRewardText();
    }

    private void UpdateRewardText()
    {
        rewardText.text = "$" + currentReward.ToString();
    }

    public int GetRewardValue()
    {
        return currentReward;
    }
}
