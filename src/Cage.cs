/*
 * A breakable cage that spawns an NPC in Start and loses one point of health for each object
 * tagged Bullet that enters its trigger, destroying itself at zero.
 */
using UnityEngine;

public class Cage : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    private GameObject npcPrefab;

    [Header("Status")]
    [SerializeField]
    private float currentDamage;
    [SerializeField]
    private float health;
    [SerializeField]
    private float currentHealth;

    [SerializeField]
    private ManagerAnimation anim;
    private void Start()
    {
        currentHealth = health;
        // The NPC appears 0.1 units below the cage's centre as a separate object, so BreakCage
        // removes only the cage.
        Instantiate(npcPrefab, transform.position + new Vector3(0, -0.1f), Quaternion.identity);
    }
    public void BreakCage()
    {
        Destroy(gameObject);
    }
    private void UpdateHealth()
    {
        if (currentHealth <= 0)
        {
            BreakCage();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            // Damage is set to 1 on every hit, so with health 3 the cage breaks on the third
            // bullet.
            currentDamage = 1;
            anim.SetBool("hit", true);
            currentHealth -= currentDamage;
            UpdateHealth();
        }
    }
}
