using UnityEngine;

/// <summary>
/// Intro cut scene of the level where an innocent is beaten. Plays with cut-scene track 6.
/// </summary>
public class BeatingAnInnocent : CutSceneHandler
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    protected override void SetSound(bool check)
    {
        SoundManager.instance.SetCutScene6(check);
    }

    protected override void RaiseShowLevelObjective()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }
}
