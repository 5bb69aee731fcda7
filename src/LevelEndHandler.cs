using UnityEngine;

/// <summary>
/// Buttons of the level complete and level fail dialogues; both reload the scene straight into a
/// level.
/// </summary>
public class LevelEndHandler : MonoBehaviour
{
    public delegate void NextPressed();
    public static event NextPressed OnNextPressed;
    public delegate void RestartPressed();
    public static event RestartPressed OnRestartPressed;

    /// <summary>
    /// Next button.
    /// </summary>
    public void NextClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.currentLevel++;
        // GameManager reads PlayLevel on the reload and starts gameplay instead of the main menu.
        GameConstants.PlayLevel = true;
        if (OnNextPressed != null)
        {
            OnNextPressed();
        }
    }

    /// <summary>
    /// Restart button.
    /// </summary>
    public void RestartClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.PlayLevel = true;
        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }
    }
}
