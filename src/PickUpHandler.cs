using UnityEngine;

/// <summary>
/// Trigger at the pick-up spot; the player's first contact tells the listeners the hero has
/// reached it.
/// </summary>
public class PickUpHandler : MonoBehaviour
{
    public delegate void PickingPosition();
    public static event PickingPosition OnPickingPosition;
    bool once;

    void OnTriggerEnter(Collider other)
    {
        // once keeps a second contact from starting the pick-up again.
        if (other.tag.Equals("Player") && !once)
        {
            once = true;
            if (OnPickingPosition != null)
            {
                OnPickingPosition();
            }
        }
    }
}
