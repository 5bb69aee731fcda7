using UnityEngine;

/// <summary>
/// Intro cut scene of the robot invasion level. Plays with cut-scene track 9.
/// </summary>
public class RobotInvasion : CutSceneHandler
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    protected override void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene9(check);
    }

    protected override void RaiseShowLevelObjective()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
