/*
 * Holds the hero's health and relays animation-driven moments as static events. OnEnable doubles
 * both health values when the doubleHealth preference is 1; ApplyDamage and AddHealth keep
 * healthLeft within 0..totalHealth, raise NormalizedHealthLeft with healthLeft / totalHealth and
 * mirror the raw value into GameConstants.hitPointsLeft. Start sets up the right-leg collider,
 * which stays enabled only on levels 2, 5 and 9.
 */
using UnityEngine;

public class HeroControllerExtension : MonoBehaviour
{
    public float healthLeft;
    public float totalHealth;
    public GameObject miniGun;
    public GameObject rocketLauncher;
    public GameObject[] flyParticles;
    public CapsuleCollider rightLegCollider;
    public MeshCollider[] environmentColliders;
    public BoxCollider[] environmentBoxColliders;

    public static event NormalizedHealth NormalizedHealthLeft;
    public static event PickedUpPerson HasPickedUpPerson;
    public static event SwitchPerson SwitchPersons;
    public static event LandingEffect OnLandingEffect;    

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth, 0) == 1)
        {
            healthLeft *= 2;
            totalHealth *= 2;
        }
        GameConstants.hitPointsLeft = healthLeft;
    }
    private void Start()
    {
        // Finds the leg collider by a fixed child path, so the hierarchy must keep that shape; the
        // collider is then kept from hitting the listed environment colliders and the hero's own
        // capsule.
        rightLegCollider = transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetComponent<CapsuleCollider>();
        Debug.Log(rightLegCollider.name);
        for (int i = 0; i < environmentColliders.Length; i++)
        {
            Physics.IgnoreCollision(rightLegCollider, environmentColliders[i]);
        }
        for (int i = 0; i < environmentBoxColliders.Length; i++)
        {
            Physics.IgnoreCollision(rightLegCollider, environmentBoxColliders[i]);
        }
        Physics.IgnoreCollision(rightLegCollider, GetComponent<CapsuleCollider>());
        if (!LegColliderManager())
        {
            rightLegCollider.enabled = false;
        }
    }

    public void ApplyDamage(float damage)
    {
		// Damage is ignored once the level has failed or completed; the hit reaction plays only
		// outside first-person mode.
		if (!GameConstants.levelFailed && !GameConstants.levelComplete)
		{
            if (!GameConstants.isFps)
            {
                GetComponent<HeroCtrl>().GotHit();
            }
            healthLeft -= damage;
            if (healthLeft < 0)
            {
                healthLeft = 0;
            }
            // Example: 30 left of 100 gives 0.3.
            float normalized = normalizeHealth();
            if (NormalizedHealthLeft != null)
            {
                NormalizedHealthLeft(normalized);
            }
            GameConstants.hitPointsLeft = healthLeft;
        }
    }

    private float normalizeHealth()
    {
        return healthLeft / totalHealth;
    }

    public void pickupAnimHandler()
    {
        GetComponent<HeroCtrl>().SetPickUpAnimValue(false);
        GetComponent<HeroCtrl>().ChangeAnimator();
    }

    public void ShowWeaponary()
    {
        miniGun.SetActive(true);
        rocketLauncher.SetActive(true);
    }

    public void HasPickedUp()
    {
        if (HasPickedUpPerson!=null)
        {
            HasPickedUpPerson();
        }
    }

    public void SwitchPersonInHand()
    {
        if (SwitchPersons != null)
        {
            SwitchPersons();
        }
    }

    public void SetFlyParticles(bool check)
    {
        for (int i = 0; i < flyParticles.Length; i++)
        {
            flyParticles[i].SetActive(check);
        }
    }

    /// <summary>
    /// Caps at totalHealth: 90 plus 20 with a total of 100 gives 100. Unlike ApplyDamage it does
    /// not check for the end of the level.
    /// </summary>
    public void AddHealth(float amount)
    {
        if (healthLeft+ amount > totalHealth)
        {
            healthLeft = totalHealth;
        }
        else
        {
            healthLeft += amount;
        }
        float normalized = normalizeHealth();
        if (NormalizedHealthLeft != null)
        {
            NormalizedHealthLeft(normalized);
        }
        GameConstants.hitPointsLeft = healthLeft;
    }

    public void HandleLandingEffect()
    {
        if (OnLandingEffect!=null)
        {
            OnLandingEffect();
        }
    }

    bool LegColliderManager()
    {
        int levelNo = GameConstants.currentLevel;
        if (levelNo == 2 || levelNo == 5 || levelNo == 9)
        {
            return true;
        }
        return false;
    }

    public delegate void LandingEffect();
    public delegate void NormalizedHealth(float value);
    public delegate void PickedUpPerson();
    public delegate void SwitchPerson();
}
