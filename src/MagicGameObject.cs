/*
 * While an enemy stays inside its trigger, an object whose magicName is BlackHole passes itself to
 * that enemy's Pulled method on every physics step. Other names do nothing.
 */
using UnityEngine;

public class MagicGameObject : MonoBehaviour
{
    [SerializeField] private string magicName;
    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            if (magicName == "BlackHole")
            {
                collision.gameObject.GetComponent<EnemyBehaviour>().Pulled(gameObject);
            }
        }
    }
}
