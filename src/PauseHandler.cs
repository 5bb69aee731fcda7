using UnityEngine;

/// <summary>
/// Buttons of the pause dialogue: Resume gives time and the controls back; Restart replays the
/// level.
/// </summary>
public class PauseHandler : MonoBehaviour
{
    public GameObject pauseDialogue;

    public delegate void GameControls(GameObject dialogueReference);
    public static event GameControls ShowGameControls;
    public delegate void RestartPressed();
    public static event RestartPressed OnRestartPressed;

    /// <summary>
    /// Resume button.
    /// </summary>
    public void ResumeClicked()
    {
        Time.timeScale = 1f;
        if (ShowGameControls != null)
        {
            ShowGameControls(pauseDialogue);
        }
    }

    /// <summary>
    /// Restart button.
    /// </summary>
    public void RestartClicked()
    {
        Time.timeScale = 1f;
        GameConstants.PlayLevel = true;
        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }
    }
}
