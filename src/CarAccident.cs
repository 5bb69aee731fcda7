using UnityEngine;

/// <summary>
/// Intro cut scene of the car accident level. Plays with cut-scene track 1.
/// </summary>
public class CarAccident : CutSceneHandler
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    protected override void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene1(check);
    }

    protected override void RaiseShowLevelObjective()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
