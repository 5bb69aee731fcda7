using UnityEngine;

/// <summary>
/// The hero's miniGun: sets the camera's aiming limits when it comes out, fires while the fire
/// button is held, and reports each bullet that hits an enemy.
/// </summary>
public class MiniGun_FireScript_Handler : MonoBehaviour
{
    public int minY;
    public int maxY;
    // The bullet particles; on while firing.
    public GameObject bullets;

    public delegate void YAxis(int minY, int maxY);
    public static event YAxis SetYAxis;
    public delegate void BulletsFired(GameObject enemy);
    public static event BulletsFired GunBulletsFired;

    void OnEnable()
    {
        GpUiManager.OnFirePressed += OnFirePressed;
        if (SetYAxis != null)
        {
            SetYAxis(minY, maxY);
        }
    }

    void OnDisable()
    {
        GpUiManager.OnFirePressed -= OnFirePressed;
    }

    void OnFirePressed(bool check)
    {
        bullets.SetActive(check);
        SoundManager.instance.SetMiniGunFiredSound(check);
    }

    /// <summary>
    /// Unity's message for a bullet particle hitting a collider; there are bullets only while firing.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        if (bullets.activeSelf && other.CompareTag("Enemy"))
        {
            if (GunBulletsFired != null)
            {
                GunBulletsFired(other);
            }
        }
    }
}
