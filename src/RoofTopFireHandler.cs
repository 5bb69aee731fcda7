using UnityEngine;

/// <summary>
/// Intro cut scene of the roof-top fire level. Plays with cut-scene track 8.
/// </summary>
public class RoofTopFireHandler : CutSceneHandler
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    protected override void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene8(check);
    }

    protected override void RaiseShowLevelObjective()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
