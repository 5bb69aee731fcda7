using UnityEngine;

/// <summary>
/// Intro cut scene of the level where a person is hit. Plays with cut-scene track 3.
/// </summary>
public class PersonHitHandler : CutSceneHandler
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    protected override void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene3(check);
    }

    protected override void RaiseShowLevelObjective()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
