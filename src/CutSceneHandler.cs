using UnityEngine;
using System.Collections;

/// <summary>
/// Shared steps of the plain intro cut scenes: music and cut-scene camera on, a wait of delay
/// seconds, both off, then the level objective. Each cut scene names its own music track and
/// raises its own static ShowLevelObjective.
/// </summary>
public abstract class CutSceneHandler : MonoBehaviour
{
    public GameObject cutSceneCam;
    public float delay;

    /// <summary>
    /// Runs from OnEnable, so the scene plays when its level is turned on. Protected, not
    /// private, so it is found on the derived cut scenes.
    /// </summary>
    protected void OnEnable()
    {
        StartCoroutine(PlayCutScene());
    }

    IEnumerator PlayCutScene()
    {
        SetSound(true);
        cutSceneCam.SetActive(true);
        yield return new WaitForSeconds(delay);
        cutSceneCam.SetActive(false);
        SetSound(false);
        // Activate mission report board
        RaiseShowLevelObjective();
    }

    protected abstract void SetSound(bool check);

    protected abstract void RaiseShowLevelObjective();
}
