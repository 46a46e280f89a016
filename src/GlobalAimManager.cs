/*
 * Keeps one scene-surviving instance that stores the latest aim direction. Weapon writes to it
 * every frame, and Magic reads from it when no enemy is in range.
 */
using UnityEngine;

public class GlobalAimManager : MonoBehaviour
{
    public static GlobalAimManager Instance { get; private set; }

    private Vector3 currentAimDirection;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A later copy destroys itself, so Instance keeps pointing at the first one.
            Destroy(gameObject);
        }
    }

    public void SetAimDirection(Vector3 direction)
    {
        currentAimDirection = direction;
    }

    public Vector3 GetAimDirection()
    {
        return currentAimDirection;
    }


}
