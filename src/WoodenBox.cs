/*
 * A breakable box that loses 1 health per bullet entering its trigger and breaks at zero. Breaking
 * either spawns a mimic, with probability mimicChance, or scatters coins evenly on a circle, each
 * moved by a coroutine run on its Coin component, and then destroys the box.
 */
using System.Collections;
using UnityEngine;

public class WoodenBox : MonoBehaviour
{
    [Header("References")] 
    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private int numberOfCoins;
    [SerializeField] private GameObject mimicPrefab; 

    [SerializeField] private float spawnRadius = 1f;
    [SerializeField] private float coinSpeed = 5f;           
    [SerializeField] private float coinFinalFallTime = 0.5f;
    [Header("Setings")]
    [SerializeField] private float mimicChance = 0.2f;

    [Header("Status")]
    [SerializeField] private float currentDamage;
    [SerializeField] private float health;
    [SerializeField] private float currentHealth;
    [SerializeField] private ManagerAnimation anim; 

    private void Start()
    {
        // The int upper bound is exclusive, giving 5 to 9 coins and replacing any inspector value.
        numberOfCoins = Random.Range(5, 10);
        anim = gameObject.GetComponent<ManagerAnimation>();
        // With health at 0 or below, the hit check ignores bullets and the box cannot break that
        // way.
        currentHealth = health;
    }

    public void BreakBox()
    {
        // With the default 0.2, a fifth of breaks spawn a mimic and drop no coins.
        if (Random.value < mimicChance)
        {
            Instantiate(mimicPrefab, transform.position, Quaternion.identity);
        }
        else
        {
            // Instancia as moedas
            for (int i = 0; i < numberOfCoins; i++)
            {
                // Coins are spread by equal angles: with 8 coins they sit π/4 apart, at distance
                // spawnRadius from the box.
                float angle = i * (2 * Mathf.PI / numberOfCoins);
                Vector3 pos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * spawnRadius;

                GameObject coin = Instantiate(coinPrefab, transform.position, Quaternion.identity);

                coin.GetComponent<Coin>().StartCoroutine(MoveCoin(coin, pos));
            }
        }
        // The coroutines run on the coins, so destroying the box does not stop them.
        Destroy(gameObject);
    }

    private IEnumerator MoveCoin(GameObject coin, Vector3 finalOffset)
    {
        Vector3 startPosition = coin.transform.position;
        Vector3 initialTargetPosition = startPosition + (finalOffset.normalized * spawnRadius);

        float time = 0f;

        while (time < 1f)
        {
            // The outward move lasts 1/coinSpeed seconds, 0.2 s at the default 5; the second phase
            // lasts coinFinalFallTime.
            time += Time.deltaTime * coinSpeed;
            coin.transform.position = Vector3.Lerp(startPosition, initialTargetPosition, time);
            yield return null;
        }

        time = 0f;

        while (time < 1f)
        {
            time += Time.deltaTime / coinFinalFallTime;
            coin.transform.position = Vector3.Lerp(initialTargetPosition, startPosition + finalOffset, time);
            yield return null;
        }

        coin.transform.position = startPosition + finalOffset;
    }

    private void UpdateHealth()
    {
        if (currentHealth <= 0f)
        {
            BreakBox();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Bullet" && currentHealth > 0f)
        {
            // Each bullet does 1 damage, so health sets how many hits break the box; hits after
            // it breaks, in the same step, do nothing.
            currentDamage = 1f;
            anim.SetBool("hit", true);
            currentHealth -= currentDamage;
            UpdateHealth();
        }
    }
}
