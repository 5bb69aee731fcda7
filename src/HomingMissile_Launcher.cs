using UnityEngine;

/// <summary>
/// A launched missile: flies each frame toward the nearest active enemy and reports the hit once
/// it reaches it.
/// </summary>
public class HomingMissile_Launcher : MonoBehaviour
{
    public float speed;
    public float hitRadius;
    bool once;

    public delegate void MissileHit(GameObject enemy, HomingMissile_Launcher referenceObject);
    public static event MissileHit RocketFired;

    void Update()
    {
        GameObject target = null;
        float nearest = 0f;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].activeInHierarchy)
            {
                float distance = Vector3.Distance(transform.position, enemies[i].transform.position);
                if (target == null || distance < nearest)
                {
                    target = enemies[i];
                    nearest = distance;
                }
            }
        }
        if (target == null)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
        // once keeps the hit from being reported again before the missile is destroyed at the end
        // of the frame.
        if (!once && Vector3.Distance(transform.position, target.transform.position) < hitRadius)
        {
            once = true;
            if (RocketFired != null)
            {
                RocketFired(target, this);
            }
        }
    }

    public void DestroyGameobject()
    {
        SoundManager.instance.PlayBlastSound();
        Destroy(gameObject);
    }
}
