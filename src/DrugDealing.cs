/*
 * Runs an opening cutscene in which cars stop and criminals settle, then hands control to the
 * level. Its public methods are called from outside at points in the scene. StopCar2 starts a fade
 * that enables the dummy criminals at full black. The first GotoTalking starts a four-second timer
 * that turns off the cutscene camera, replaces the dummies with the real criminals, ends the
 * cutscene sound and raises ShowLevelObjective.
 */
using UnityEngine;
using System.Collections;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

public class DrugDealing : MonoBehaviour
{
    public GameObject dummyCriminals;
    public GameObject realCriminals;
    public Animation[] wheelCar1;
    public Animation[] wheelCar2;
    public GameObject criminal1;
    public GameObject criminal2;
    public GameObject criminal3;
    public GameObject criminal4;
    Animation criminalAnim1;
    Animation criminalAnim2;
    Animation criminalAnim3;
    Animation criminalAnim4;
    public GameObject cutSceneCam;
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    public Image fadeImage;
    public float fadeAmount;
    public float fadeDelay;
    bool once;

    void Start()
    {
        // Cutscene sound is switched on here and is turned off again only in EndCutScene.
        SoundManager.instance.SetCutScene1(true);
        criminalAnim1 = criminal1.GetComponent<Animation>();
        criminalAnim2 = criminal2.GetComponent<Animation>();
        criminalAnim3 = criminal3.GetComponent<Animation>();
        criminalAnim4 = criminal4.GetComponent<Animation>();
    }

    public void StopCar1()
    {
        for (int i = 0; i < wheelCar1.Length; i++)
        {
            wheelCar1[i].Stop();
        }
    }

    public void StopCar2()
    {
        for (int i = 0; i < wheelCar2.Length; i++)
        {
            wheelCar2[i].Stop();
        }
        StartCoroutine(FadeHandle());
    }

    public void GotoIdle()
    {
        criminalAnim1.Play("idle");
        criminalAnim2.Play("idle");
    }

    public void GotoTalking()
    {
        criminalAnim3.Play("idle");
        criminalAnim4.Play("idle");
        if (!once)
        {
            StartCoroutine(EndCutScene());
        }
    }

    IEnumerator FadeHandle()
    {
        yield return new WaitForSeconds(2f);
        Color temp = fadeImage.color;
        temp.a = 0;
        fadeImage.color = temp;
        fadeImage.gameObject.SetActive(true);
        // Alpha moves by fadeAmount every fadeDelay seconds, so fadeAmount must be positive for
        // either loop to end.
        while (fadeImage.color.a < 1)
        {
            temp = fadeImage.color;
            temp.a += fadeAmount;
            fadeImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }
        // The dummies are enabled while the screen is fully covered, so the swap happens behind
        // the opaque image.
        dummyCriminals.SetActive(true);
        temp.a = 1;
        fadeImage.color = temp;
        while (fadeImage.color.a > 0)
        {
            temp = fadeImage.color;
            temp.a -= fadeAmount;
            fadeImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }
        fadeImage.gameObject.SetActive(false);
    }

    IEnumerator EndCutScene()
    {
        // This is set before the first yield, so it takes effect inside the StartCoroutine call
        // and no later GotoTalking can start a second timer.
        once = true;
        yield return new WaitForSeconds(4f);
        cutSceneCam.SetActive(false);
        dummyCriminals.SetActive(false);
        realCriminals.SetActive(true);
        SoundManager.instance.SetCutScene1(false);
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
