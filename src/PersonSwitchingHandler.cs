using UnityEngine;

/// <summary>
/// Swaps the person waiting at a pick-up spot for the copy carried in the hero's hand, and hides
/// that copy again at the drop.
/// </summary>
public class PersonSwitchingHandler : MonoBehaviour
{
    // The persons waiting at the pick-up spots of every level; only those of the current level
    // are showing.
    public GameObject[] personsAtSpot;
    public GameObject personInHand;

    /// <summary>
    /// Hides the first person still showing, so a level with two spots hides its second person at
    /// the second pick-up.
    /// </summary>
    public void SwitchPersons()
    {
        for (int i = 0; i < personsAtSpot.Length; i++)
        {
            if (personsAtSpot[i].activeInHierarchy)
            {
                personsAtSpot[i].SetActive(false);
                break;
            }
        }
        personInHand.SetActive(true);
    }

    public void HidePersonInHand()
    {
        personInHand.SetActive(false);
    }
}
