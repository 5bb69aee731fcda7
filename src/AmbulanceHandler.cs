/*
 * Plays the ambulance-breakdown cutscene once, when the scene starts. After 5 s it stalls the
 * ambulance twice on its spline under an ignition-failure sound, then stops it. Three seconds
 * later it turns off the cutscene camera, swaps the moving ambulance for its dummy, and shows the
 * patient, driver and picking spot. It ends by clearing the cutscene audio and raising
 * ShowLevelObjective for any subscriber.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmbulanceHandler : MonoBehaviour
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    public GameObject patient;
    public GameObject ambulanceDriver;
    public GameObject cutSceneCam;
    public GameObject pickingSpot;
    public SWS.splineMove ambulance;
    public GameObject dummyAmbulance;

    void Start()
    {
        StartCoroutine(StartAmbulanceScene());
    }

    IEnumerator StartAmbulanceScene()
    {
        SoundManager.instance.SetCutScene3(true);
        yield return new WaitForSeconds(5f);
        SoundManager.instance.SetIgnitionFailureSound(true);
        ambulance.Pause(0.2f);
        yield return new WaitForSeconds(0.4f);
        ambulance.Pause(0.2f);
        yield return new WaitForSeconds(0.4f);
        ambulance.Stop();
        SoundManager.instance.SetIgnitionFailureSound(false);
        yield return new WaitForSeconds(3f);
        cutSceneCam.SetActive(false);
        patient.SetActive(true);
        ambulanceDriver.SetActive(true);
        pickingSpot.SetActive(true);
        dummyAmbulance.SetActive(true);
        this.ambulance.gameObject.SetActive(false);
        SoundManager.instance.SetCutScene3(false);
        // Activate mission report board
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }

    }
}
