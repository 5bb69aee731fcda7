/*
 * Drives one enemy through a small state machine. It picks an animation clip for each state and
 * steers spline movement by raising static events, which EnemyManager turns into splineMove calls
 * on this same object. Each state change records the previous state and replays
 * ChangeStateAnimation. While a target is set and the state is attack, Update runs AttackLogic
 * every frame: outside attackDistance the enemy moves straight at the target, and inside it plays
 * one attack. Death stops movement, raises death events and destroys the parent after three
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using SWS;
using System.Collections.Generic;

public class EnemyAI : MonoBehaviour
{
    public delegate void AnimalDeath(Transform pivot);
    /// <summary>
    /// Raised only for land animals (neither sea attackers nor humans), and passes pivotForFood.
    /// </summary>
    public static event AnimalDeath OnAnimalDeath;
    public delegate void HumanDied();
    public static event HumanDied OnHumanDied;
    public enum State
    {
        idle,
        walk,
        run,
        attack,
        alert,
        hit,
        death
    }
    public Animation animation_;
    public State currentState;
    /// <summary>
    /// When a count is above 1, the clip name is the prefix plus a random number from 1 to the
    /// count, otherwise the bare prefix. For example, runPrefix "run" with a count of 3 gives run1,
    /// run2 or run3.
    /// </summary>
    public string idlePrefix;
    public int noOfIdleAnimations;
    public string walkPrefix;
    public int noOfWalkAnimations;
    public string runPrefix;
    public int noOfRunAnimations;
    public string attackPrefix;
    public int noOfAttackAnimations;
    public string hitPrefix;
    public int noOfHitAnimations;
    public string deathPrefix;
    public int noOfDeathAnimations;
    public float walkSpeed;
    public float runSpeed;
    public float attackSpeed;
    public float attackForce;
    public float attackDistance;
    public bool isSeaAnimalAttack;
    public bool isHuman;
    public Transform pivotForFood;

    public GameObject colliders;

    public float destroyTime = 5f;
    public Transform target;
    public bool debugLog;

    State previousState;


    void Start()
    {
        // Plays the state set in the Inspector; previousState still holds its default, idle.
        ChangeStateAnimation();
    }

    void Update()
    {
        if (target && currentState == State.attack)
            AttackLogic();
    }


    /// <summary>
    /// The movement events below are invoked without a null check, so a subscriber such as an
    /// enabled EnemyManager must exist before this enemy changes state, including in Start.
    /// </summary>
    public delegate void StartMove(MonoBehaviour obj);
    public static event StartMove OnStartMove;

    public delegate void PauseMove(MonoBehaviour obj);
    public static event PauseMove OnPauseMove;

    public delegate void ResumeMove(MonoBehaviour obj);
    public static event ResumeMove OnResumeMove;

    public delegate void StopMove(MonoBehaviour obj);
    public static event StopMove OnStopMove;

    public delegate void ChangeSpeed(MonoBehaviour obj, float speed);
    public static event ChangeSpeed OnChangeSpeed;

    public delegate void AttackTarget_(float amount);
    public static event AttackTarget_ OnTargetAttacked;

    /// <summary>
    /// OnChangeState overwrites previousState, so calling this twice in a row swaps back and forth
    /// between the two latest states.
    /// </summary>
    void PlayPreviousState()
    {
        ChangeState(previousState);
    }

    void OnChangeState(State st)
    {
        previousState = currentState;
        currentState = st;
        ChangeStateAnimation();
    }

    public void ChangeState(State st)
    {
        OnChangeState(st);
    }

    public void OnSetTarget(Transform target)
    {
        this.target = target;
    }

    /// <summary>
    /// changeToIdle and once record whether the player's flying was already handled; attackOnce
    /// marks that the single in-range attack has played.
    /// </summary>
    bool changeToIdle;
    bool died;
    bool once;
    float dist;
    bool attackOnce;
    Vector3 pos;
    /// <summary>
    /// Last ground height found by the downward ray. It is kept when a ray misses and is 0 before
    /// the first hit.
    /// </summary>
    float yPos;
    Coroutine attackCo;
    public bool containMap;
    float DetectorLength = 25f;
    void AttackLogic()
    {
        dist = Vector3.Distance(transform.position, target.position);
        if (dist >= attackDistance)
        {
            // After an attack, leaving attackDistance re-enters the attack state (run clip) and
            // allows the next attack.
            if (attackOnce)
            {
                if (attackCo != null)
                {
                    StopCoroutine(attackCo);
                }
                OnChangeState(State.attack);
                attackOnce = false;
            }
            // This check comes before the non-flying branch, so on the first flying frame the
            // re-entry runs here and once is set below. Entering attack while flying can clear
            // target, which stops the Update calls.
            if (GameConstants.isFlying && !changeToIdle)
            {
                changeToIdle = true;
                OnChangeState(State.attack);
            }
            pos = transform.position;
            if (!GameConstants.isFlying)
            {
                changeToIdle = false;
                // After the player lands, the attack state is re-entered once to restart the run
                // clip.
                if (once)
                {
                    once = false;
                    OnChangeState(State.attack);
                }
                if (!isSeaAnimalAttack)
                {
                    // Hits are sorted nearest first because RaycastAll does not order them. The
                    // ray starts at pivotForFood and reaches 25 units down.
                    RaycastHit[] hits = Physics.RaycastAll(pivotForFood.position, -transform.up, DetectorLength).OrderBy(h => h.distance).ToArray();
                    Debug.DrawRay(pivotForFood.position, -transform.up * DetectorLength, Color.green);
                    if (hits.Length > 0)
                    {
                        RaycastHit hit = hits[0];

                        if (hit.collider)
                        {
                            yPos = hit.point.y;
                        }
                    }
                    // The enemy moves at most attackSpeed units per second from the ground height,
                    // so land enemies follow the terrain. Sea attackers below take the target's
                    // height directly.
                    transform.position = Vector3.MoveTowards(new Vector3(pos.x, yPos, pos.z), target.position, attackSpeed * Time.deltaTime);
                }

                else
                {
                    transform.position = Vector3.MoveTowards(new Vector3(pos.x, target.position.y, pos.z), target.position, attackSpeed * Time.deltaTime);
                }
                transform.LookAt(target);
            }
            else
            {
                once = true;
            }
        }
        else
        {
            if (!attackOnce)
            {
                attackOnce = true;
                changeToIdle = false;
                AttackTarget();
            }

        }

    }

    void ChangeStateAnimation()
    {
        if (currentState == State.idle)
        {
            OnStartMove(this);
            Idle();
        }

        else if (currentState == State.walk)
        {
            OnStartMove(this);
            OnPauseMove(this);
            Walk();
        }

        else if (currentState == State.run)
        {
            OnStartMove(this);
            OnPauseMove(this);
            Run();
        }

        else if (currentState == State.attack)
        {
            OnPauseMove(this);

            // A flying player cannot be reached. If child 8 carries ActivateAttack, its once flag
            // is reset, the child is re-enabled a second later and the target is dropped, and the
            // idle clip plays.
            if (GameConstants.isFlying)
            {
                if (transform.GetChild(8).GetComponent<ActivateAttack>())
                {
                    transform.GetChild(8).GetComponent<ActivateAttack>().once = false;
                    StartCoroutine(TriggerEnemyZone());
                    target = null;
                }
                animation_.CrossFade(idlePrefix, 0.5f);
            }
            else
            {
                if (noOfRunAnimations > 1)
                {
                    int random = Random.Range(1, noOfRunAnimations + 1);
                    DebugLog("Run () = " + runPrefix + random.ToString());
                    animation_.CrossFade(runPrefix + random.ToString(), 0.5f);
                }
                else
                {
                    animation_.CrossFade(runPrefix, 0.5f);
                }
            }

        }
        else if (currentState == State.alert)
        {
            OnStartMove(this);
            OnPauseMove(this);
            Run();
        }

        else if (currentState == State.hit)
        {
            Hitted();
        }

        else if (currentState == State.death)
        {
            Death();
        }
    }

    void Idle()
    {
        OnPauseMove(this);

        if (noOfIdleAnimations > 1)
        {
            int random = Random.Range(1, noOfIdleAnimations + 1);
            animation_.CrossFade(idlePrefix + random.ToString(), 0.5f);
        }

        else
        {
            animation_.CrossFade(idlePrefix, 0.5f);
        }
    }

    void Walk()
    {
        OnChangeSpeed(this, walkSpeed);
        OnResumeMove(this);

        if (noOfWalkAnimations > 1)
        {
            int random = Random.Range(1, noOfWalkAnimations + 1);
            animation_.CrossFade(walkPrefix + random.ToString(), 0.5f);
        }

        else
        {
            animation_.CrossFade(walkPrefix, 0.5f);
        }
    }

    void Run()
    {
        OnChangeSpeed(this, runSpeed);
        OnResumeMove(this);
        if (noOfRunAnimations > 1)
        {
            int random = Random.Range(1, noOfRunAnimations + 1);
            animation_.CrossFade(runPrefix + random.ToString(), 0.5f);
        }
        else
        {
            animation_.CrossFade(runPrefix, 0.5f);
        }
    }
    int attackCount;
    void AttackTarget()
    {
        // Once died is set no clip starts, but attackCount still rises.
        OnPauseMove(this);

        if (noOfAttackAnimations > 1)
        {
            if (!died)
            {
                int random = Random.Range(1, noOfAttackAnimations + 1);
                animation_.CrossFade(attackPrefix + random.ToString(), 0.5f);
            }

        }

        else
        {
            if (!died)
            {
                animation_.CrossFade(attackPrefix, 0.5f);
            }

        }

        attackCount++;
    }
    public delegate void EnemyDied();
    public static event EnemyDied EnemyKilled;
    void Hitted()
    {
        OnPauseMove(this);

        if (noOfHitAnimations > 1)
        {
            int random = Random.Range(1, noOfHitAnimations + 1);
            animation_.CrossFade(hitPrefix + random.ToString(), 0.5f);
        }

        else
        {
            animation_.CrossFade(hitPrefix, 0.2f);
        }
    }

    void Death()
    {
        DebugLog("Death ()");
        died = true;
        OnStopMove(this);

        // Disables the box collider on child 10 when that child carries a Hit component.
        if (transform.GetChild(10).gameObject.GetComponent<Hit>())
        {
            transform.GetChild(10).GetComponent<BoxCollider>().enabled = false;
        }

        if (!isSeaAnimalAttack && !isHuman)
        {
            if (OnAnimalDeath != null)
            {
                OnAnimalDeath(pivotForFood);
            }
        }

        if (attackCo != null)
        {
            StopCoroutine(attackCo);
        }
        animation_.Stop();

        if (EnemyKilled != null)
        {
            EnemyKilled();
        }

        // Overrides the Inspector value: the parent object, and this enemy with it, is destroyed
        // three seconds after death.
        destroyTime = 3f;
        Destroy(transform.parent.gameObject, destroyTime);
    }

    /// <summary>
    /// Raises damage once every two seconds, with a one-second wait on each side of the event,
    /// until the coroutine is stopped.
    /// </summary>
    IEnumerator AttackCoroutine()
    {

        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (OnTargetAttacked != null)
            {
                OnTargetAttacked(attackForce);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public void ApplyDamage()
    {
        if (OnTargetAttacked != null)
        {
            OnTargetAttacked(attackForce);
        }
    }

    void DebugLog(string str)
    {
        if (debugLog)
        {
            Debug.Log(str);
        }
    }

    /// <summary>
    /// Re-enables child 8 one second after the flying player was dropped as target.
    /// </summary>
    IEnumerator TriggerEnemyZone()
    {
        yield return new WaitForSeconds(1f);
        transform.GetChild(8).gameObject.SetActive(true);
    }
}
