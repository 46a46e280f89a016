/*
 * Moves a projectile along its local right axis each frame and destroys it once its lifetime runs
 * out. On a trigger hit it reads upgrade counts from the player's UpgradeController: it spawns
 * fragments in a ring, reverses direction while rebounds remain, and spawns fire objects when the
 * target is an enemy. Instances with isFraction set skip the per-frame move and spawn no fragments
 * of their own.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private float spd;
    [SerializeField] private float TimerBullet;
    /// <summary>
    /// Seconds alive so far; once it reaches TimerBullet the bullet is destroyed, whether or not it
    /// has hit anything.
    /// </summary>
    private float currTimer;

    [Header("Fragmentation")]
    [SerializeField] private GameObject bulletFragmentation;
    [SerializeField] private bool isFraction;
    private int fragCount;

    [Header("Rebound")]
    [SerializeField] private int maxRebound;
    /// <summary>
    /// Rebounds already used by this bullet; it is compared against the upgrade limit that is
    /// re-read on every hit.
    /// </summary>
    [SerializeField] private int reboundCont;
    [SerializeField] private bool isRebound;

    [Header("FireBullet")]
    [SerializeField] private GameObject fireBullet;
    [SerializeField] private int fireCount;

    private void Update()
    {
        if (!isFraction)
        {
            // The move is in local space, so the spawn rotation sets the heading, and a negated
            // spd sends the bullet back the way it came.
            transform.Translate(Vector3.right * Time.deltaTime * spd);
        }

        currTimer += Time.deltaTime;
        if (currTimer >= TimerBullet)
        {
            Destroy(gameObject);
        }
    }



    private void OnTriggerEnter2D(Collider2D coll)
    {


        // A hit on any of these tags is ignored entirely, so nothing below runs: no fragments, no
        // rebound and no destroy.
        if (coll.gameObject.tag == "Player") return;
        if (coll.gameObject.tag == "Bullet") return;
        if (coll.gameObject.tag == "Coletable") return;
        if (coll.gameObject.tag == "Stand") return;
        if (coll.gameObject.tag == "Contemptible") return;


        if (!isFraction)
        {
            fragCount = PlayerBehaviour.Instance.GetComponent<UpgradeController>().GetFragmentationBullet();
            if (fragCount > 0)
            {
                for (int i = 0; i < fragCount; i++)
                {
                    // Fragments are spread evenly around a circle that starts from straight up.
                    // With fragCount 4, for example, the angles are 0, 90, 180 and 270 degrees.
                    float angle = i * 360f / fragCount;
                    Vector2 dir = Quaternion.Euler(0, 0, angle) * Vector2.up;
                    // Each fragment starts 0.2 units out along its own direction and gets a
                    // velocity of spd in that direction.
                    Vector2 fragmentPos = (Vector2)this.transform.position + dir * 0.2f;
                    Rigidbody2D rbBullet = Instantiate(bulletFragmentation, fragmentPos, Quaternion.identity).GetComponent<Rigidbody2D>();
                    rbBullet.velocity = dir * spd;
                }
            }

        }
        maxRebound = PlayerBehaviour.Instance.GetComponent<UpgradeController>().GetReboundBullet();
        // With maxRebound 2, the first two hits flip spd and count up, and the third hit leaves
        // isRebound false, which destroys the bullet.
        if (reboundCont < maxRebound)
        {
            isRebound = true;

            spd *= -1;
            reboundCont++;

        }
        else if (reboundCont >= maxRebound)
        {
            isRebound = false;
        }

        if (!isRebound)
        {
            // The destroy is scheduled with a short delay, and the fire spawn below still runs on
            // this same hit.
            Destroy(this.gameObject, 0.01f);
        }

        // Fire spawns only on enemies, and it does so whether the bullet rebounded or is being
        // destroyed.
        if (coll.CompareTag("Enemy"))
        {
            fireCount = PlayerBehaviour.Instance.GetComponent<UpgradeController>().GetFireBullet();
            if (fireCount > 0)
            {
                for (int f = 0; f < fireCount; f++)
                {
                    float angleFire = f * 360f / fireCount;
                    Vector2 dirFire = Quaternion.Euler(0, 0, angleFire) * Vector2.up;
                    Vector2 firePosFire = (Vector2)this.transform.position + dirFire * 0.2f;
                    GameObject fire = Instantiate(fireBullet, firePosFire, Quaternion.identity);
                    // Each fire object is removed after 3 seconds.
                    Destroy(fire, 3);

                }
            }
        }

    }


}
