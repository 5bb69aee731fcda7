// Stand-in for the first-person soldier kit asset (outside code): a small working replacement
// written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The soldier's input state, set by the UI through GamePlayManager; FPSPlayer and WeaponBehavior
/// act on it. Sits on the soldier beside FPSPlayer (found with GetComponent).
/// </summary>
public class InputControl : MonoBehaviour
{
    public bool fireHeld, reloadHeld, sprintHeld, forwardHeld;
    public int selectedGun;
    public bool grenadeRequested;

    public void FirePressed(bool pressed)
    {
        fireHeld = pressed;
    }

    public void ReloadPressed(bool pressed)
    {
        reloadHeld = pressed;
    }

    public void SprintButtonPressed(bool pressed)
    {
        sprintHeld = pressed;
    }

    public void ForwardButtonPressed(bool pressed)
    {
        forwardHeld = pressed;
    }

    public void TogglePressed()
    {
        FPSPlayer player = GetComponent<FPSPlayer>();
        player.zoomed = !player.zoomed;
    }

    public void GrendadePressed()
    {
        grenadeRequested = true;
    }

    public void SwitchGunsPressed(int gun)
    {
        selectedGun = gun;
    }
}

/// <summary>
/// The soldier's hit points and walking. Finds InputControl with GetComponent (same object); walks
/// where mouseLook (an inspector field: the soldier camera's SmoothMouseLook) faces.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    public delegate void HealthPoints(float normalized);
    public static event HealthPoints UpdateHealthPoints;
    public delegate void HpButton();
    public static event HpButton ShowHpButton;

    public bool zoomed;
    public float hitPoints = 100f;
    public float maximumHitPoints = 100f;
    public float walkSpeed = 4f;
    public float sprintSpeed = 8f;
    public SmoothMouseLook mouseLook;

    InputControl inputControl;

    void Awake()
    {
        inputControl = GetComponent<InputControl>();
    }

    void Update()
    {
        if (inputControl.forwardHeld)
        {
            float speed = inputControl.sprintHeld ? sprintSpeed : walkSpeed;
            double yaw = mouseLook.rotationX * Math.PI / 180.0;
            Vector3 forward = new Vector3((float)Math.Sin(yaw), 0f, (float)Math.Cos(yaw));
            transform.position = transform.position + forward * (speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Adds up to the maximum. The second argument is passed as false by the caller and changes
    /// nothing here.
    /// </summary>
    public void HealPlayer(float amount, bool option)
    {
        hitPoints += amount;
        if (hitPoints > maximumHitPoints)
        {
            hitPoints = maximumHitPoints;
        }
        if (UpdateHealthPoints != null)
        {
            UpdateHealthPoints(hitPoints / maximumHitPoints);
        }
    }

    public void ApplyDamage(float damage)
    {
        hitPoints -= damage;
        if (hitPoints < 0f)
        {
            hitPoints = 0f;
        }
        if (UpdateHealthPoints != null)
        {
            UpdateHealthPoints(hitPoints / maximumHitPoints);
        }
        if (ShowHpButton != null)
        {
            ShowHpButton();
        }
    }
}

/// <summary>
/// Turns its transform (the soldier's camera) by rotationX (yaw) and rotationY (pitch) in degrees,
/// which TouchScriptNavy on the same object sets.
/// </summary>
public class SmoothMouseLook : MonoBehaviour
{
    public float rotationX, rotationY;

    void Update()
    {
        transform.rotation = Quaternion.Euler(-rotationY, rotationX, 0f);
    }
}

/// <summary>
/// The soldier's guns and grenades, acting on inputControl (an inspector field: the soldier's
/// InputControl). With no physics world, a shot hits the nearest living enemy within the gun's
/// range of the soldier, and a grenade each one within its blast radius.
/// </summary>
public class WeaponBehavior : MonoBehaviour
{
    /// <summary>
    /// One gun: rounds per clip, rounds loaded and in reserve, shots per second, damage per shot
    /// and range.
    /// </summary>
    [Serializable]
    public class Gun
    {
        public string name;
        public int roundsPerClip, loaded, reserve;
        public float fireRate, damage, range;

        public Gun(string name, int roundsPerClip, int reserve, float fireRate, float damage, float range)
        {
            this.name = name;
            this.roundsPerClip = roundsPerClip;
            this.loaded = roundsPerClip;
            this.reserve = reserve;
            this.fireRate = fireRate;
            this.damage = damage;
            this.range = range;
        }
    }

    public delegate void BulletsCount(string count);
    public static event BulletsCount UpdateBulletsCount;

    public InputControl inputControl;
    public Gun[] guns = { new Gun("rifle", 30, 90, 8f, 20f, 50f), new Gun("shotgun", 8, 24, 1.5f, 60f, 15f), new Gun("sniper", 5, 15, 1f, 100f, 150f) };
    public int currentGun;
    public int grenades = 3;
    public float grenadeDamage = 100f;
    public float blastRadius = 10f;
    // The count last raised, "loaded/reserve".
    public string bulletsCount;

    float cooldown;
    bool reloadWasHeld;

    void Start()
    {
        RaiseCount();
    }

    void Update()
    {
        if (inputControl.selectedGun != currentGun)
        {
            currentGun = inputControl.selectedGun;
            cooldown = 0f;
            RaiseCount();
        }
        if (inputControl.reloadHeld && !reloadWasHeld)
        {
            Reload();
        }
        reloadWasHeld = inputControl.reloadHeld;
        if (inputControl.grenadeRequested)
        {
            inputControl.grenadeRequested = false;
            if (grenades > 0)
            {
                grenades--;
                foreach (CharacterDamage enemy in Enemies(blastRadius))
                {
                    Hurt(enemy, grenadeDamage, true);
                }
            }
        }

        Gun gun = guns[currentGun];
        if (cooldown > 0f)
        {
            cooldown -= Time.deltaTime;
        }
        if (inputControl.fireHeld && gun.loaded > 0 && cooldown <= 0f)
        {
            gun.loaded--;
            cooldown += 1f / gun.fireRate;
            RaiseCount();
            CharacterDamage nearest = null;
            foreach (CharacterDamage enemy in Enemies(gun.range))
            {
                if (nearest == null || Distance(enemy) < Distance(nearest))
                {
                    nearest = enemy;
                }
            }
            if (nearest != null)
            {
                Hurt(nearest, gun.damage, false);
            }
        }
    }

    float Distance(CharacterDamage enemy)
    {
        return Vector3.Distance(inputControl.transform.position, enemy.transform.position);
    }

    /// <summary>The active enemies (the tag lookup finds only those) with hit points within the distance of the soldier.</summary>
    List<CharacterDamage> Enemies(float distance)
    {
        var found = new List<CharacterDamage>();
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            CharacterDamage damage = enemy.GetComponent<CharacterDamage>();
            if (damage != null && Distance(damage) <= distance)
            {
                found.Add(damage);
            }
        }
        return found;
    }

    void Hurt(CharacterDamage enemy, float damage, bool explosion)
    {
        Transform soldier = inputControl.transform;
        enemy.ApplyDamage(damage, enemy.transform.position - soldier.position, soldier.position, soldier, true, explosion, null, 0f);
    }

    void Reload()
    {
        Gun gun = guns[currentGun];
        int rounds = Math.Min(gun.roundsPerClip - gun.loaded, gun.reserve);
        gun.loaded += rounds;
        gun.reserve -= rounds;
        RaiseCount();
    }

    void RaiseCount()
    {
        Gun gun = guns[currentGun];
        bulletsCount = gun.loaded + "/" + gun.reserve;
        if (UpdateBulletsCount != null)
        {
            UpdateBulletsCount(bulletsCount);
        }
    }
}

/// <summary>
/// An enemy's hit points.
/// </summary>
public class CharacterDamage : MonoBehaviour
{
    public delegate void Killed();
    public static event Killed EnemyKilled;

    public float hitPoints = 100f;
    public bool dead;

    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos, Transform attacker, bool isPlayer, bool isExplosion, Rigidbody hitBody, float bodyForce)
    {
        if (dead)
        {
            return;
        }
        hitPoints -= damage;
        if (hitPoints <= 0f)
        {
            dead = true;
            if (EnemyKilled != null)
            {
                EnemyKilled();
            }
            SoundManager.instance.PlayEnemyDieSound();
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// An enemy gunner. Its target is the first active object tagged Player, looked up each frame.
/// </summary>
public class NPCAttack : MonoBehaviour
{
    public delegate void PlayerHealth(float damage);
    public static event PlayerHealth ConsumePlayerHealth;

    public float range = 30f;
    public float damage = 5f;
    public float fireInterval = 2f;

    float timer;

    void Update()
    {
        GameObject target = null;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].activeInHierarchy)
            {
                target = players[i];
                break;
            }
        }
        if (target == null || Vector3.Distance(transform.position, target.transform.position) > range)
        {
            timer = 0f;
            return;
        }
        timer += Time.deltaTime;
        if (timer >= fireInterval)
        {
            timer -= fireInterval;
            SoundManager.instance.PlayEnemyFireSound();
            if (GameConstants.isFps)
            {
                target.GetComponent<FPSPlayer>().ApplyDamage(damage);
            }
            else if (ConsumePlayerHealth != null)
            {
                ConsumePlayerHealth(damage);
            }
        }
    }
}
