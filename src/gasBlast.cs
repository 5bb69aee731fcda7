/*
 * Plays the gas-blast cutscene at scene start. At 2.8 s the blast sound, explosion particles and
 * the man's GotShot animation fire together. At 4.8 s burncar replaces car, and at 5.8 s
 * man_inPain replaces man, the picking spot appears and the cutscene camera turns off. It then
 * clears the cutscene audio and raises ShowLevelObjective.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class gasBlast : MonoBehaviour
{

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    public GameObject explosionParticles;
    public GameObject man;
    public GameObject man_inPain;
    public GameObject pickingSpot;
    public GameObject cutSceneCam;
    public GameObject car;
    public GameObject burncar;
    public Animation anim;

    void Start()
    {
        // Any Inspector value of anim is overwritten here, so man needs an Animation component
        // with a GotShot clip.
        anim = man.GetComponent<Animation>();
        StartCoroutine(PatrolBlastHandler());
    }

    IEnumerator PatrolBlastHandler()
    {
        // SetCutScene2
        SoundManager.instance.SetCutScene2(true);
        yield return new WaitForSeconds(2.8f);
        // Play blast sound
        SoundManager.instance.PlayBlastSound();
        // Play particle
        explosionParticles.SetActive(true);
        // Animation playing for man
        anim.Play("GotShot");
        yield return new WaitForSeconds(2f);
        burncar.SetActive(true);
        car.SetActive(false);
        yield return new WaitForSeconds(1f);
        man.SetActive(false);
        man_inPain.SetActive(true);
        pickingSpot.SetActive(true);
        cutSceneCam.SetActive(false);
        // SetCutScene2
        SoundManager.instance.SetCutScene2(false);
        // Activate mission report board
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }


}
