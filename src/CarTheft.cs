using UnityEngine;

/// <summary>
/// Intro cut scene of the car theft level. Plays with cut-scene track 4.
/// </summary>
public class CarTheft : CutSceneHandler
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    protected override void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene4(check);
    }

    protected override void RaiseShowLevelObjective()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
