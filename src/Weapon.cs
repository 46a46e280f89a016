/*
 * Drives one player gun. On Awake it loads a WeaponSO chosen by a saved index, applies saved
 * upgrade levels to the reload time, and scales the player's attack by the weapon's damage. Each
 * unpaused frame it advances the timers, aims with the mouse or gamepad, fires when cooldown,
 * ammo, input and reload state allow, refreshes the HUD and handles manual reload. The aim
 * direction is also pushed to GlobalAimManager for Magic to read. Once a reload starts, shooting
 * is blocked and Reload runs every frame until the reload timer exceeds ReloadTimer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Weapon : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Transform muzzle;
    [SerializeField] private GameObject bullet;
    [SerializeField] protected SpriteRenderer sprite;
    [SerializeField] protected Sprite weaponSprite;
    [SerializeField] private ManagerAnimation anim;   
    [SerializeField] private AudioClip shootClip;
    [SerializeField] private List<WeaponSO> weaponData = new List<WeaponSO>();
    /// <summary>
    /// Index into weaponData, read from PlayerPrefs, where a missing key gives 0. It must be within
    /// the list, or the lookups in ApplyWeaponData throw.
    /// </summary>
    [SerializeField] private int dataIndex;

    [Header("Settings")]
    [SerializeField] private float damege;
    [SerializeField] private float reloadTimer = 2f;
    [SerializeField] private float timerGun;
    [SerializeField] private float currTimerGun;
    [SerializeField] private float currReloadTimerGun = 2f;
    [SerializeField] private int currentShoots;
    [SerializeField] private int maxShoots = 4;
    [SerializeField] private float currentSpray;

    [Header("Bools")]
    [SerializeField] private bool canUseGun;
    [SerializeField] private Vector3 lastAimDirection;
    private bool isReload;



    public float ReloadTimer { get => reloadTimer; set => reloadTimer = value; }
    public bool CanUseGun { get => canUseGun; set => canUseGun = value; }

    private void Awake()
    {
        // The order matters: ApplyWeaponData sets ReloadTimer from the asset, and the two upgrade
        // methods then shrink it. For example, a data value of 2 is halved to 1, and shop level 2
        // then takes 25% off, giving 0.75.
        dataIndex = PlayerPrefs.GetInt("WeaponDataIndex");
        ApplyWeaponData();
        ApplyUpgrade();
        ApplyItemShop();

        // The magazine is filled only after maxShoots has come from the weapon data.
        currentShoots = maxShoots;
        CanUseGun = true;
    }

    public void ApplyItemShop()
    {
        // The saved level is compared exactly, so at most one branch applies. Level 0 or anything
        // above 4 leaves the timer unchanged, and each branch removes a fraction of the current
        // value.
        if (PlayerPrefs.GetInt("Upgrade_ReloadUpgrade") == 1)
        {
            reloadTimer -= ReloadTimer * 0.1f;
        }
        if (PlayerPrefs.GetInt("Upgrade_ReloadUpgrade") == 2)
        {
            reloadTimer -= ReloadTimer * 0.25f;
        }
        if (PlayerPrefs.GetInt("Upgrade_ReloadUpgrade") == 3)
        {
            reloadTimer -= ReloadTimer * 0.35f;
        }
        if (PlayerPrefs.GetInt("Upgrade_ReloadUpgrade") == 4)
        {
            reloadTimer -= ReloadTimer * 0.5f;
        }
    }  

    private void Update()
    {
        if (GameManager.Instance.IsPause) return;
        
        if (isReload)
        {
            // Reload progress advances only during a reload, while the fire cooldown advances
            // every unpaused frame.
            currReloadTimerGun += Time.deltaTime;
        }
        currTimerGun += Time.deltaTime;
        if (CanUseGun)
        {
            Aim();
            Shoot();
            UpdateWeaponHud();
            // Manual reload is only allowed with a partly spent magazine.
            if (currentShoots < maxShoots && InputManager.GetReloadInput())
            {
                // Halves the reload progress already made before calling Reload, so 0.8 seconds
                // becomes 0.4. Pressing reload again during a reload also halves the progress.
                currReloadTimerGun = currReloadTimerGun /2;
                Reload();
            }
       
        }
    }

    private void UpdateWeaponHud()
    {
        if (WeaponHUD.Instance != null)
        {
            // The "D2" format pads to two digits, so 4 shows as "04".
            WeaponHUD.Instance.CurrentBulletsText.text = currentShoots.ToString("D2");
            WeaponHUD.Instance.MaxBulletsText.text = maxShoots.ToString("D2");
            WeaponHUD.Instance.GunImage.sprite = weaponSprite;
        }
    }

    private void ApplyWeaponData()
    {
        // The cooldown counter starts equal to gunTimer, so the first shot is available at once.
        currTimerGun = weaponData[dataIndex].gunTimer;
        timerGun = weaponData[dataIndex].gunTimer;
        ReloadTimer = weaponData[dataIndex].reloadTimer;
        maxShoots = weaponData[dataIndex].maxShoots;
        damege = weaponData[dataIndex].damage;
        shootClip = weaponData[dataIndex].shootClip;
        weaponSprite = weaponData[dataIndex].sprite;
        anim.SetRuntimeAnimatorController(weaponData[dataIndex].anim);

        if (PlayerBehaviour.Instance != null) 
        {
            // Multiplies the player's current attack by the weapon damage, so attack 10 with
            // damage 1.5 becomes 15. This is skipped if the player instance does not exist yet.
            PlayerBehaviour.Instance.SetNewAttack(PlayerBehaviour.Instance.GetAttack() * damege);
        }
    }

    public void ApplyUpgrade()
    {
       
        if (PlayerPrefs.GetInt("Upgrade_ReloadSpeedUpgrade") > 0)
        {
            // Any saved level above 0 halves the reload time.
            ReloadTimer = ReloadTimer / 2;
        }
    }

    private void Shoot()
    {

        // A shot needs all four conditions at once: cooldown elapsed, fire input or auto-fire,
        // ammo left, and no reload in progress.
        if (currTimerGun >= timerGun && CanShoot() && currentShoots > 0 && !isReload)
        {
            currentShoots--;
            anim.SetInteger("transition", 1);

            if (weaponData[dataIndex].weaponType != WeaponType.SubmachineGun)
            {
                // Shotguns fire a spread of pellets; any other non-submachine-gun type fires one
                // bullet along the weapon's rotation.
                if (weaponData[dataIndex].weaponType == WeaponType.Shotgun)
                {
                    ShootShotgun();
                }
                else
                {
                    Instantiate(bullet, muzzle.position, this.transform.rotation);
                }
                
            }
           

            PlayerBehaviour.Instance.PlaySoundShoot(shootClip);
            currTimerGun = 0f;
            Delay(0.1f);
        }

        // An empty magazine or an ongoing reload calls Reload every frame, so the reload timer
        // keeps being checked until it completes.
        if (currentShoots <= 0 || isReload)
        {
            Reload();
        }
    }
    private void ShootShotgun() 
    {
        int bulletCount = 3;
        float spreadAngle = 10f;

        for (int i = 0; i < bulletCount; i++)
        {
            
            // With 3 pellets and a 10-degree spread, the offsets are -10, 0 and 10 degrees,
            // centred on the aim.
            float angle = spreadAngle * (i - (bulletCount - 1) / 2f);

           
            Quaternion rotation = Quaternion.Euler(0, 0, angle);

           
            GameObject pellet = Instantiate(bullet, muzzle.position, transform.rotation * rotation);
            // Pellets are destroyed after 0.25 seconds, which limits their reach.
            Destroy(pellet, 0.25f);
        }

    }




    private void Reload()
    {
        // The comparison is strict, and completing a reload returns the animator to idle, refills
        // the magazine and zeroes the timer.
        if (currReloadTimerGun > ReloadTimer)
        {
            SetIdle();
            currentShoots = maxShoots;
            currReloadTimerGun = 0f;
            isReload = false;
        }
        else
        {          
            isReload = true;
            SetReload();
        }
    }
    public void SetIdle()
    {
        // The animator "transition" parameter is 0 for idle, 1 when shooting and 3 while
        // reloading.
        anim.SetInteger("transition", 0);
    }
    public void SetReload()
    {
        anim.SetInteger("transition", 3);
    }
    private IEnumerator Delay(float second)
    {
        yield return new WaitForSeconds(second);
    }

    private bool CanShoot()
    {
        // With AutoShooter on, the gun fires without any input.
        return GameManager.Instance.AutoShooter || InputManager.GetFireInput();
    }

    private void Aim()
    {

        if (!MenuManager.Instance.OnGamepad)
        {
            Vector3 mousePosition = Input.mousePosition;

            Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(transform.position);

            
            Vector3 aimDirection = new Vector3(mousePosition.x - playerScreenPos.x, mousePosition.y - playerScreenPos.y, 0f);

            // The dead zone keeps the previous direction when the cursor sits almost on the
            // weapon.
            if (aimDirection.magnitude > 0.1f)
                lastAimDirection = aimDirection.normalized;
        }
        else
        {
            Vector3 playerInput = PlayerBehaviour.Instance.GetMoveDirection();
            Vector3 rightStickInput = InputManager.GetAim();

            // The right stick takes priority over the movement direction; if both are idle, the
            // last direction is kept.
            if (Mathf.Abs(rightStickInput.x) > 0.1f || Mathf.Abs(rightStickInput.y) > 0.1f)
            {
                lastAimDirection = rightStickInput.normalized;
            }
            else if (playerInput.magnitude > 0.1f)
            {
                lastAimDirection = playerInput.normalized;
            }        
        }

        // Rotation only changes for a meaningful direction, so the initial zero vector leaves the
        // weapon's rotation as it is.
        if (lastAimDirection.magnitude > 0.1f)
        {
            
            float angle = Mathf.Atan2(lastAimDirection.y, lastAimDirection.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }

        sprite.flipY = lastAimDirection.x < 0;
        // The shared direction is overwritten on every frame that the gun is usable.
        StoreAimDirection(lastAimDirection);
    }


    private bool IsMouseMoving()
    {
        return Mathf.Abs(Input.GetAxis("Mouse X")) > 0f || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0f;
    }

    private void StoreAimDirection(Vector3 aimDirection)
    {
        GlobalAimManager.Instance.SetAimDirection(aimDirection);
    }



}
