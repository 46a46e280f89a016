using UnityEngine;

/// <summary>
/// Sits on the witch's poison spell; touching the player triggers the area effect through the
/// caster that fired it, while she lives.
/// </summary>
public class EnemyProjectile : MonoBehaviour
{
    private EnemySpecialBehaviour caster;

    public void SetCaster(EnemySpecialBehaviour caster)
    {
        this.caster = caster;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && caster != null)
        {
            caster.ActivatePoisonEffect(transform.position, gameObject);
        }
    }
}
