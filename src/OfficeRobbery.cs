using UnityEngine;

/// <summary>
/// Intro cut scene of the office robbery level. Plays with cut-scene track 7.
/// </summary>
public class OfficeRobbery : CutSceneHandler
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    protected override void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene7(check);
    }

    protected override void RaiseShowLevelObjective()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
