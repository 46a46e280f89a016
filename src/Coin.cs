using TMPro;
using UnityEngine;

/// <summary>
/// Represents an item that grants the player coins upon collision.
/// </summary>
public class Coin : MonoBehaviour
{
    [SerializeField] private int coinValue;
    [SerializeField] private AudioClip coinAudio;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The tag comparison is exact; any other collider leaves the coin in place.
        if (collision.gameObject.tag == "Player")
        {
            // Play audio, add coins to the player's total, and update the UI
            ManagerSound.Instance.PlayAudioSFX(coinAudio);
            // Coins go through ScoreManager here rather than directly through CurrencyManager.
            ScoreManager.Instance.AddCoins(coinValue);
            ValuePopUp(coinValue);
            // Destroy the coin object
            Destroy(gameObject);
        }
    }
    protected void ValuePopUp(int value)
    {
        GameObject valuePopInst = Instantiate(HudManager.Instance.damegePopUp, gameObject.transform.position, Quaternion.identity);
        valuePopInst.GetComponentInChildren<TextMeshProUGUI>().color = Color.yellow;
        valuePopInst.GetComponent<Rigidbody2D>().AddForce(new Vector3(Random.Range(-0.5f, 0.5f), 1), ForceMode2D.Impulse);
        // Shows the gained amount, e.g. "+5".
        valuePopInst.GetComponentInChildren<TextMeshProUGUI>().text = ("+"+ value.ToString());
        Destroy(valuePopInst, 0.6f);
    }

}
