// The engine's part: what Unity's inspector keeps for a UI button, hold button or slider, the calls
// it makes when the player taps, holds or slides it. The host delivers these with SendMessage.
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiButton : MonoBehaviour
{
    public Action click;
    public Action<bool> press;
    public Action<float> slide;

    public void Click()
    {
        if (Usable()) click();
    }

    public void Press(bool down)
    {
        if (Usable()) press(down);
    }

    public void Slide(float value)
    {
        if (Usable()) slide(value);
    }

    /// <summary>A button that is not interactable takes no taps.</summary>
    bool Usable()
    {
        Button button = GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            Debug.Log(name + " is not interactable");
            return false;
        }
        return true;
    }
}
