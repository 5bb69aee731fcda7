/*
 * Reports a hit on this enemy to listeners, passing its EnemyAI and a value of 0.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    int currentHealth;

    public delegate void EnemyHit(EnemyAI obj, float val);
    public static event EnemyHit OnEnemyHit;

    public void ReduceHealth()
    {
        if (OnEnemyHit != null)
        {
            OnEnemyHit(GetComponent<EnemyAI>(), 0);
        }
    }

}
