using UnityEngine;
using System.Collections;

/// <summary>
/// On the hero's camera: a short random shake of its position, then back where it was.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public float shakeDuration;
    public float shakeAmount;

    public void DoShake()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake()
    {
        Vector3 originalPosition = transform.position;
        float elapsed = 0f;
        while (elapsed < shakeDuration)
        {
            transform.position = originalPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.position = originalPosition;
    }
}
