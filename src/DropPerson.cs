/*
 * On the player's first touch it hides its model and map marker. Two seconds later it fades a
 * full-screen image to opaque, swaps the active point objects and raises OnDropingPosition while
 * the screen is covered, then fades back out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DropPerson : MonoBehaviour
{
    public GameObject mapPoint;
    bool once;
    public GameObject nextObj;
    public delegate void DropThePerson();
    public static event DropThePerson OnDropingPosition;
    public GameObject lastPoint;
    public Image fadeImage;
    public float fadeAmount;
    public float fadeDelay;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && !once)
        {
            once = true;
            transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
            mapPoint.SetActive(false);
            StartCoroutine(FadeHandle());
        }
    }

    IEnumerator FadeHandle()
    {
        yield return new WaitForSeconds(2f);
        Color temp = fadeImage.color;
        temp.a = 0;
        fadeImage.color = temp;
        fadeImage.gameObject.SetActive(true);
        // Each step adds fadeAmount and waits fadeDelay, so fadeAmount must be positive. For
        // example, 0.1 per step with a 0.05 s delay takes about ten steps, roughly half a second.
        while (fadeImage.color.a < 1)
        {
            temp = fadeImage.color;
            temp.a += fadeAmount;
            fadeImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }
        lastPoint.SetActive(false);
        nextObj.SetActive(true);
        if (OnDropingPosition != null)
        {
            OnDropingPosition();
        }
        // Alpha may pass 1 on the last step, so it is pinned to 1 before the fade-out starts.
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
}
