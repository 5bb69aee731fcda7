/*
 * The first time a Player-tagged collider enters, it raises OnAttackTarget with parent_ and that
 * collider's transform, then deactivates itself. Because once is public, setting it to true
 * beforehand stops it from ever firing.
 */
using UnityEngine;

public class ActivateAttack : MonoBehaviour
{

    public delegate void AttackTarget(Transform parent_, Transform target);
    public static event AttackTarget OnAttackTarget;
    public Transform parent_;
    public bool once;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !once)
        {
            once = true;
            if (OnAttackTarget != null)
                OnAttackTarget(parent_, other.transform);
            this.gameObject.SetActive(false);
        }
    }
}
