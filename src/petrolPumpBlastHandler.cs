using UnityEngine;

/// <summary>
/// Intro cut scene of the petrol pump blast level. Plays with cut-scene track 2.
/// </summary>
public class petrolPumpBlastHandler : CutSceneHandler
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    protected override void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene2(check);
    }

    protected override void RaiseShowLevelObjective()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
