// Stand-in for the robot hero's controller asset (outside code): a small working replacement
// written from its callers. It keeps the hero's state readable in fields; there is no animation
// system.
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the hero beside HeroControllerExtension, which it finds with GetComponent.
/// </summary>
public class HeroCtrl : MonoBehaviour
{
    public delegate void FlyingStopped();
    public static event FlyingStopped RobotFlyingStopped;

    // Input: fly and combat flags, movement axes.
    public bool doFly, doCombat;
    public float h, v;

    // State: "idle", "combat", "flying", "carrying", "pickingUp", "kick", "punch" or "hit".
    public string state = "idle";
    public bool flying, combat, pickingUp, carrying;

    HeroControllerExtension extension;
    bool lastDoCombat;

    void Awake()
    {
        extension = GetComponent<HeroControllerExtension>();
    }

    void Update()
    {
        // A rising doCombat toggles combat mode.
        if (doCombat && !lastDoCombat)
        {
            combat = !combat;
            state = RestState();
        }
        lastDoCombat = doCombat;
    }

    /// <summary>
    /// True while flying.
    /// </summary>
    public bool PlayerState()
    {
        return flying;
    }

    public void StartFlying()
    {
        flying = true;
        GameConstants.isFlying = true;
        state = RestState();
        extension.SetFlyParticles(true);
        SoundManager.instance.PlayFlyTakeOffSound();
    }

    public void StopFlying()
    {
        if (!flying)
        {
            return;
        }
        flying = false;
        GameConstants.isFlying = false;
        state = RestState();
        extension.SetFlyParticles(false);
        extension.HandleLandingEffect();
        if (RobotFlyingStopped != null)
        {
            RobotFlyingStopped();
        }
    }

    public void GotHit()
    {
        DoMove("hit");
        SoundManager.instance.PlayRobotHitSound();
    }

    public void DoKick()
    {
        DoMove("kick");
        SoundManager.instance.PlayAttackSound();
    }

    public void DoPunch()
    {
        DoMove("punch");
        SoundManager.instance.PlayAttackSound();
    }

    public void PickUpPerson()
    {
        SetPickUpAnimValue(true);
    }

    public void SetPickUpAnimValue(bool value)
    {
        pickingUp = value;
        state = RestState();
    }

    /// <summary>
    /// Switches to carrying the person picked up.
    /// </summary>
    public void ChangeAnimator()
    {
        carrying = true;
        state = RestState();
    }

    /// <summary>
    /// Back from carrying.
    /// </summary>
    public void GotoNormalMode()
    {
        carrying = false;
        pickingUp = false;
        state = RestState();
    }

    public void GotoIdlePosition()
    {
        flying = false;
        GameConstants.isFlying = false;
        h = 0f;
        v = 0f;
        state = "idle";
    }

    // A move shows in state for a short time, then the hero returns to its rest state.
    void DoMove(string move)
    {
        StopAllCoroutines();
        state = move;
        StartCoroutine(EndMove(0.5f));
    }

    IEnumerator EndMove(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        state = RestState();
    }

    string RestState()
    {
        if (pickingUp) return "pickingUp";
        if (carrying) return "carrying";
        if (flying) return "flying";
        if (combat) return "combat";
        return "idle";
    }
}

/// <summary>
/// The hero's camera pitch limits, set by GamePlayManager.SetYAxis.
/// </summary>
public class HeroCamera : MonoBehaviour
{
    public float minAngleY, maxAngleY;
}
