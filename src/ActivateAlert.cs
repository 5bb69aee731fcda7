/*
 * The first time a Player-tagged collider enters this trigger, it raises OnAlertTarget with
 * parent_ and deactivates this object. It logs the tag of every collider that enters.
 */
using UnityEngine;

public class ActivateAlert : MonoBehaviour
{
    public delegate void AlertTarget(Transform parent_);
    public static event AlertTarget OnAlertTarget;
    public Transform parent_;
    private bool once;

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.tag);
        if (other.CompareTag("Player") && !once)
        {
            once = true;
            if (OnAlertTarget != null)
                OnAlertTarget(parent_);
            this.gameObject.SetActive(false);
        }
    }
}
