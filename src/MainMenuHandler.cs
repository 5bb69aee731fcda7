using UnityEngine;

/// <summary>
/// Main menu and level selection buttons: Play goes to the level selection, a level button starts
/// that level if it is unlocked.
/// </summary>
public class MainMenuHandler : MonoBehaviour
{
    void OnEnable()
    {
        SoundManager.instance.SetMainMenuMusic(true);
    }

    /// <summary>
    /// Play button: GameManager reads TakeToSs on the reload and shows the level selection.
    /// </summary>
    public void PlayClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.TakeToSs = true;
        Application.LoadLevel("GamePlay");
    }

    /// <summary>
    /// Level button. Levels past TotalLevels are always open, since LevelsUnlocked never goes
    /// beyond TotalLevels.
    /// </summary>
    public void LevelClicked(int level)
    {
        SoundManager.instance.PlayButtonClickSound();
        if (level <= PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) || level > GameConstants.TotalLevels)
        {
            GameConstants.currentLevel = level;
            GameConstants.PlayLevel = true;
            Application.LoadLevel("GamePlay");
        }
    }
}
