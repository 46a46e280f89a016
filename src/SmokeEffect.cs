/*
 * Scrolls a material's main texture horizontally by scrollSpeed per second of game time.
 */
using UnityEngine;

public class SmokeEffect : MonoBehaviour
{
    [SerializeField] private Material smokeMaterial;
    public float scrollSpeed = 0.1f;
    private float offset;
    private void Update()
    {
        offset += scrollSpeed * Time.deltaTime;
        smokeMaterial.mainTextureOffset = new Vector2(offset, 0);
    }
}
