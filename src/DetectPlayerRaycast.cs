/*
 * Checks a circle around this object every frame for the player and reacts only when that result
 * changes. On entry it shows a menu HUD, disables the player's gun and selects a first button. On
 * exit it hides the HUD and re-enables the gun, unless npcInGame is set. The player found on entry
 * is cached so that SetGunPlayer, which NpcDialogueController also calls, knows whose gun to
 * change.
 */
using UnityEngine;

public class DetectPlayerRaycast : MonoBehaviour
{
    [SerializeField]
    private GameObject menuHud;
    [SerializeField]
    private GameObject firstButton;
    [SerializeField]
    private float radius = 5f;
    [SerializeField]
    private LayerMask playerLayer;
    [SerializeField]
    private LayerMask invulnerableLayer;
    [SerializeField]
    private bool npcInGame;
    [SerializeField]
    private GameObject player;
    private bool playerDetected;

    private void Start()
    {
        menuHud.SetActive(false);
    }

    private void Update()
    {
        // The two layer masks are OR-ed together, so the player is still detected while on the
        // invulnerable layer.
        Collider2D detectedPlayer = Physics2D.OverlapCircle(transform.position, radius, playerLayer | invulnerableLayer);

        if (detectedPlayer != null)
        {
            // playerDetected makes the enter and exit handlers run once per visit instead of on
            // every frame.
            if (!playerDetected)
            {
                playerDetected = true;
                player = detectedPlayer.gameObject;
                OnPlayerEnter();
            }
        }
        else if (playerDetected)
        {
            playerDetected = false;
            OnPlayerExit();
        }
    }
    private void OnPlayerEnter()
    {
        if (menuHud != null)
        {
            menuHud.SetActive(true);

            SetGunPlayer(false);

            if (firstButton != null && MenuManager.Instance != null)
            {
                MenuManager.Instance.OnSetSelected(firstButton);
            }
        }
    }
    private void OnPlayerExit()
    {
        // With npcInGame set, leaving changes nothing: the HUD stays up and the gun stays disabled
        // until something calls SetGunPlayer(true).
        if (menuHud != null && !npcInGame)
        {
            menuHud.SetActive(false);
            SetGunPlayer(true);
        }
    }
    public void SetGunPlayer(bool canUseGun)
    {
        if (player != null)
        {
            // Transform.Find without a path searches only direct children, so the gun must be an
            // immediate child named exactly Gun(Clone).
            Transform gunTransform = player.transform.Find("Gun(Clone)");

            if (gunTransform != null)
            {
                Weapon gunWeapon = gunTransform.GetComponent<Weapon>();
                if (gunWeapon != null)
                {
                    gunWeapon.CanUseGun = canUseGun;
                }
            }
        }
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
