/*
 * In Start, gives this object a random animator controller and a random sprite from inspector
 * lists; an empty list leaves that part unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomizeAnimator : MonoBehaviour
{
    [Header("Animator")]
    [SerializeField]
    private List<RuntimeAnimatorController> controller = new List<RuntimeAnimatorController>();

    [Header("Sprites")]
    [SerializeField]
    private List<Sprite> sprites = new List<Sprite>();

    [SerializeField]
    private Sprite currentSprite;

    private void Start()
    {
        if (controller.Count != 0)
        {
            // Integer Range excludes the maximum, so each entry from 0 to Count − 1 is equally
            // likely.
            GetComponent<Animator>().runtimeAnimatorController = controller[Random.Range(0, controller.Count)];
        }

        if (sprites.Count != 0)
        {
            currentSprite = sprites[Random.Range(0, sprites.Count)];
            GetComponent<SpriteRenderer>().sprite = currentSprite;
        }
    }
}
