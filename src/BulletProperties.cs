/*
 * Carries a single public isRealBullet flag on a game object.
 */
using UnityEngine;

public class BulletProperties : MonoBehaviour
{
    public bool isRealBullet;
}
