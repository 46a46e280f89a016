using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one poster per wanted NPC from saved rewards, with rewards ascending in child order, and
/// shifts the strip so the first poster is centred.
/// </summary>
public class WantedManager : MonoBehaviour
{
    [SerializeField] private Transform postersParent;
    [SerializeField] private GameObject wantedPosterPrefab;
    [SerializeField] private List<WantedNPCSO> wantedNPCs;
    private List<WantedPoster> postersList = new List<WantedPoster>();

    void Start()
    {
        LoadWantedPosters();
        CenterFirstPoster();
    }

    private void LoadWantedPosters()
    {
        List<(WantedNPCSO npc, int value)> sortedList = new List<(WantedNPCSO npc, int value)>();

        foreach (WantedNPCSO npcSO in wantedNPCs)
        {
            // If no reward has been saved under the key, baseReward is used.
            int updatedReward = PlayerPrefs.GetInt(npcSO.npcName + "_Reward", npcSO.baseReward);
            sortedList.Add((npcSO, updatedReward));
        }

        // Ordena a lista decrescente e o primeiro é o de maior valor
        sortedList.Sort((npc1, npc2) => npc2.value.CompareTo(npc1.value));

        // Instancia os procurados na ordem crescente com base no valor das recompensas
        for (int i = sortedList.Count - 1; i >= 0; i--)
        {
            var wantedNPC = sortedList[i];
            GameObject poster = Instantiate(wantedPosterPrefab, postersParent);
            WantedPoster wantedPoster = poster.GetComponent<WantedPoster>();
            // Only the surplus over baseReward is passed, because Setup adds baseReward back.
            wantedPoster.Setup(wantedNPC.npc, wantedNPC.value - wantedNPC.npc.baseReward);
            postersList.Add(wantedPoster);
        }
    }

    private void CenterFirstPoster()
    {
        RectTransform parentRect = postersParent.GetComponent<RectTransform>();

        if (postersList.Count > 0)
        {
            float postersWidth = postersList[0].GetComponent<RectTransform>().rect.width;
            // Example: a parent 1000 wide and a poster 200 wide give 400, so the strip moves 400
            // right.
            float centerOffset = (parentRect.rect.width - postersWidth) / 2;

            parentRect.anchoredPosition = new Vector2(centerOffset, parentRect.anchoredPosition.y);
        }
    }
}
