/*
 * While a Player-tagged collider stays in this trigger, the main camera snaps to lookAt at z -10
 * and isPlayer is set.
 */
using UnityEngine;

public class MagnetCamera : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Transform lookAt;
    public bool isPlayer = false;

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Camera.main.transform.position = new Vector3(lookAt.position.x, lookAt.position.y, -10);
            isPlayer = true;
        }
    }
}
