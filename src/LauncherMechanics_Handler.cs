using UnityEngine;
using System.Collections;

/// <summary>
/// The hero's rocket launcher: launches a homing missile and keeps the rocket button off until it
/// has reloaded.
/// </summary>
public class LauncherMechanics_Handler : MonoBehaviour
{
    // Kept inactive; each launch turns its copy on.
    public GameObject homingMissile;
    public Transform launchPoint;
    public float reloadTime;

    public delegate void RocketButton(bool check);
    public static event RocketButton SetRocketButton;

    public void rocketLauncher_Clicked()
    {
        GameObject missile = Instantiate(homingMissile, launchPoint.position, launchPoint.rotation);
        missile.SetActive(true);
        SoundManager.instance.SetRocketFiredSound(true);
        if (SetRocketButton != null)
        {
            SetRocketButton(false);
        }
        StartCoroutine(Reload());
    }

    IEnumerator Reload()
    {
        yield return new WaitForSeconds(reloadTime);
        if (SetRocketButton != null)
        {
            SetRocketButton(true);
        }
    }
}
