/*
 * Counts hits from triggers tagged attack, accepting at most one per second of scaled time. On hit
 * number totalCountsToDie, when OnHitted has a subscriber, the rigidbody turns non-kinematic, is
 * pushed and OnHitted receives the parent; other hits play the hit animation. EnableHit then
 * returns to the attack animation unless dead or dying and re-arms the trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hit : MonoBehaviour
{
    public Transform parent_;
    bool once;
    int count;
    public GameObject[] bloodSplashes;
    Animation hitAnim;
    public Transform pivot;
    public int totalCountsToDie=2;
    bool died;
    public Rigidbody rb;
    public float forceAmount;

    public static event Hitted OnHitted;
    private void Start()
    {
        hitAnim = parent_.GetComponent<Animation>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("attack") && !once)
        {            
            once = true;
            count++;
            SoundManager.instance.PlayHitSound();
            // Without a subscriber this branch is skipped and the hit plays as a non-fatal one.
            if (count == totalCountsToDie && OnHitted!=null)
            {
                died = true;

                rb.isKinematic = false;
                
                rb.AddForceAtPosition(Vector3.right*forceAmount, pivot.position);

                StopCoroutine(EnableHit());
                rb.AddRelativeForce(Vector3.forward * forceAmount);
                OnHitted(parent_);
            }
            else
            {
                hitAnim.CrossFade("hit", .2f);
            }
            StartCoroutine(EnableHit());
        }
    }

    IEnumerator EnableHit()
    {
        yield return new WaitForSeconds(1f);
        if (!hitAnim.IsPlaying("death") && !died) {
            hitAnim.CrossFade("attack", 0.2f);
        }
        once = false;
    }

    public delegate void Hitted(Transform parent_);
}
