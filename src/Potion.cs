/*
 * A pickup that, when the player enters its trigger, plays a heal sound, heals the player, shows a
 * green "+amount" popup and destroys itself.
 */
using TMPro;
using UnityEngine;

public class Potion : MonoBehaviour
{
    [SerializeField]
    private AudioClip healAudio;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            ManagerSound.Instance.PlayAudioSFX(healAudio);
            if (PlayerBehaviour.Instance != null)
            {
                PlayerBehaviour.Instance.Heal();
                // The heal amount is rounded for display, so 12.6 shows as +13.
                ValuePopUp(Mathf.RoundToInt(PlayerBehaviour.Instance.GetHealAmount()));
            }
            // The potion is destroyed even when no PlayerBehaviour exists, so in that case nothing
            // is healed.
            Destroy(gameObject);
        }
    }
    protected void ValuePopUp(int value)
    {
        GameObject valuePopInst = Instantiate(HudManager.Instance.damegePopUp, gameObject.transform.position, Quaternion.identity);
        valuePopInst.GetComponentInChildren<TextMeshProUGUI>().color = Color.green;
        // The popup is pushed upward with a random sideways push of up to 0.5 and removed after
        // 0.6 seconds.
        valuePopInst.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.5f, 0.5f), 1), ForceMode2D.Impulse);
        valuePopInst.GetComponentInChildren<TextMeshProUGUI>().text = "+" + value.ToString();
        Destroy(valuePopInst, 0.6f);
    }
}
