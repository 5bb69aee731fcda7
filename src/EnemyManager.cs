/*
 * Connects enemies to their spline movers and to the rest of the game through static events. It
 * subscribes in OnEnable and unsubscribes in OnDisable. It turns EnemyAI movement events into
 * splineMove calls on the sending enemy's object and turns trigger and hit reports into EnemyAI
 * state changes. It also re-raises animal deaths and damage under its own events.
 */
using UnityEngine;
using SWS;
using DarkTonic.MasterAudio;

public class EnemyManager : MonoBehaviour
{
    public delegate void AnimalDeath(Transform pivotForFood);
    public static event AnimalDeath OnAnimalDeath_;
    public delegate void SharkDied();
    public delegate void TargetAttacked(float amount);
    public static event TargetAttacked OnTargetAttacked_;
    /// <summary>
    /// Every subscription here has a matching removal in OnDisable. Adding one without the other
    /// leaves a static event holding a handler on a disabled or destroyed manager.
    /// </summary>
    void OnEnable()
    {
        EnemyAI.OnStartMove += OnStartMove;
        EnemyAI.OnPauseMove += OnPauseMove;
        EnemyAI.OnResumeMove += OnResumeMove;
        EnemyAI.OnStopMove += OnStopMove;
        EnemyAI.OnChangeSpeed += OnChangeSpeed;
        EnemyAI.OnAnimalDeath += OnAnimalDeath;
        EnemyAI.OnTargetAttacked += OnTargetAttacked;
        ActivateAttack.OnAttackTarget += OnAttackTarget;
        ActivateAlert.OnAlertTarget += OnAlertTarget;
        Hit.OnHitted += OnHitted;
        EnemyHealth.OnEnemyHit += OnEnemyHit;
    }

    void OnDisable()
    {
        EnemyAI.OnStartMove -= OnStartMove;
        EnemyAI.OnPauseMove -= OnPauseMove;
        EnemyAI.OnResumeMove -= OnResumeMove;
        EnemyAI.OnStopMove -= OnStopMove;
        EnemyAI.OnChangeSpeed -= OnChangeSpeed;
        EnemyAI.OnAnimalDeath -= OnAnimalDeath;
        EnemyAI.OnTargetAttacked -= OnTargetAttacked;
        ActivateAttack.OnAttackTarget -= OnAttackTarget;
        ActivateAlert.OnAlertTarget -= OnAlertTarget;
        Hit.OnHitted -= OnHitted;
        EnemyHealth.OnEnemyHit -= OnEnemyHit;
    }

    /// <summary>
    /// Each mover handler expects a splineMove on the same object as the sending EnemyAI.
    /// </summary>
    void OnStartMove(MonoBehaviour obj)
    {
        obj.GetComponent<splineMove>().StartMove();
    }

    void OnPauseMove(MonoBehaviour obj)
    {
        obj.GetComponent<splineMove>().Pause(0f);
    }

    void OnResumeMove(MonoBehaviour obj)
    {
        obj.GetComponent<splineMove>().Resume();
    }

    void OnStopMove(MonoBehaviour obj)
    {
        obj.GetComponent<splineMove>().Stop();
    }
    void OnChangeSpeed(MonoBehaviour obj, float speed)
    {
        obj.GetComponent<splineMove>().ChangeSpeed(speed);
    }

    void OnAnimalDeath(Transform pivotForFood)
    {
        if (OnAnimalDeath_ != null)
        {
            OnAnimalDeath_(pivotForFood);
        }
    }

    void OnAttackTarget(Transform obj, Transform target)
    {
        // The target is set before the state change; if the player is flying, that change can
        // clear it again.
        obj.GetComponent<EnemyAI>().OnSetTarget(target);
        obj.GetComponent<EnemyAI>().ChangeState(EnemyAI.State.attack);
    }

    void OnAlertTarget(Transform obj)
    {
        obj.GetComponent<EnemyAI>().ChangeState(EnemyAI.State.alert);
    }

    void OnHitted(Transform obj)
    {
        obj.GetComponent<EnemyHealth>().ReduceHealth();
    }

    public static event SharkDied SharkKilled;
    void OnEnemyHit(EnemyAI obj, float val)
    {
        // A value of 0 or less kills the enemy: it plays the death sound, enters the death state
        // and raises SharkKilled for sea attackers. Any positive value plays the hit state.
        // EnemyHealth sends 0, so each reported hit kills.
        if (val <= 0)
        {
            SoundManager.instance.PlayHumanDeathSound();
            obj.ChangeState(EnemyAI.State.death);

            if (obj.isSeaAnimalAttack)
            {
                if (SharkKilled != null)
                {
                    SharkKilled();
                }
            }
        }
        else
        {
            obj.GetComponent<EnemyAI>().ChangeState(EnemyAI.State.hit);
        }
    }

    void OnTargetAttacked(float amount)
    {
        if (OnTargetAttacked_ != null)
        {
            OnTargetAttacked_(amount);
        }
    }
}
