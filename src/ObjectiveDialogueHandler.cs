using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level objective dialogue: shows the objective text; its OK button hands the dialogue back to
/// be closed and the controls shown.
/// </summary>
public class ObjectiveDialogueHandler : MonoBehaviour
{
    public Text objectiveText;

    public delegate void Controls(GameObject dialogueReference);
    public static event Controls ShowControls;

    public void SetObjectiveText(string text)
    {
        objectiveText.text = text;
        SoundManager.instance.PlayDialogueBoxSound();
    }

    /// <summary>
    /// OK button.
    /// </summary>
    public void OkClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        if (ShowControls != null)
        {
            ShowControls(gameObject);
        }
    }
}
