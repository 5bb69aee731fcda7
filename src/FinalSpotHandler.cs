/*
 * On the player's first entry it disables the player's HeroCtrl and sends it to idle. Two seconds
 * later it raises LevelCompleteHandler and hides the model on child 1.
 */
using UnityEngine;
using System.Collections;

public class FinalSpotHandler : MonoBehaviour
{
    public delegate void LevelComplete();
    public static event LevelComplete LevelCompleteHandler;
    bool once;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player") && !once)
        {
            // Blocks repeated triggers while the coroutine waits.
            once = true;
            other.gameObject.GetComponent<HeroCtrl>().enabled = false;
            other.gameObject.GetComponent<HeroCtrl>().GotoIdlePosition();
            StartCoroutine(CompleteLevel());
        }
    }

    IEnumerator CompleteLevel()
    {
        yield return new WaitForSeconds(2f);
        if (LevelCompleteHandler != null)
        {
            LevelCompleteHandler();
        }
        transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = false;
    }
}
