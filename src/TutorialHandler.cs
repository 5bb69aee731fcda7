using UnityEngine;

/// <summary>
/// The tutorial level: shows its tips one at a time, holding the hero still at each; after the
/// last tip the tutorial ends.
/// </summary>
public class TutorialHandler : MonoBehaviour
{
    public GameObject[] tips;
    int currentTip;

    public delegate void LevelComplete();
    public static event LevelComplete LevelCompleteHandler;
    public delegate void JoyStickManager();
    public static event JoyStickManager DisableJoyStick;

    void OnEnable()
    {
        currentTip = 0;
        ShowTip();
    }

    /// <summary>
    /// Next button of a tip.
    /// </summary>
    public void NextTipClicked()
    {
        tips[currentTip].SetActive(false);
        currentTip++;
        if (currentTip < tips.Length)
        {
            ShowTip();
        }
        else
        {
            if (LevelCompleteHandler != null)
            {
                LevelCompleteHandler();
            }
        }
    }

    void ShowTip()
    {
        tips[currentTip].SetActive(true);
        if (DisableJoyStick != null)
        {
            DisableJoyStick();
        }
    }
}
