/*
 * Each time this object is enabled, it plays the car-crash cutscene. It starts the cutscene and
 * engine audio, sets the slow car moving on its spline, plays the crash, then swaps the moving
 * cars for the damaged car, the dying person and the spot. Last, it hands off to the mission board
 * through ShowLevelObjective.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AccidentHandler : MonoBehaviour
{

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    public GameObject fastCar;
    public GameObject slowCar;
    public GameObject hitParticle;
    public GameObject dyingPerson;
    public GameObject damagedCar;
    public GameObject cutSceneCam;
    public GameObject dummySpot;
    public float timeDelay;
    public float timeOfHit;
    private void OnEnable()
    {
        StartCoroutine(startSlowCar());
    }

    IEnumerator startSlowCar()
    {
        SoundManager.instance.SetCutScene1(true);
        SoundManager.instance.SetCarEngineSound(true);
        yield return new WaitForSeconds(timeDelay);
        slowCar.GetComponent<SWS.splineMove>().StartMove();
        // wait intill car collides to the other side
        yield return new WaitForSeconds(timeOfHit - .5f);
        // The crash sound comes 0.5 s before the hit. With timeOfHit 3, it plays 2.5 s after
        // StartMove, and the particles appear at 3 s.
        SoundManager.instance.SetCarEngineSound(false);
        SoundManager.instance.PlayCarCrashSound();
        yield return new WaitForSeconds(.5f);
        hitParticle.SetActive(true);
        yield return new WaitForSeconds(1f);
        cutSceneCam.SetActive(false);
        damagedCar.SetActive(true);
        fastCar.SetActive(false);
        slowCar.SetActive(false);
        dyingPerson.SetActive(true);
        hitParticle.SetActive(false);
        dummySpot.SetActive(true);
        SoundManager.instance.SetCutScene1(false);
        // Activate mission report board
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
       
    }
}
