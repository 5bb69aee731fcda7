using UnityEngine;
using System.Collections;

/// <summary>
/// Holds each level's data, indexed by GameConstants.currentLevel; on start it turns the current
/// level on and hands its type, start position, enemy target, pick-up point and weapons to the
/// listeners.
/// </summary>
public class LevelHandler : MonoBehaviour
{
    public GameObject[] levels;
    // 1 shooting, 2 rescue, 3 dual.
    public int[] levelTypes;
    public string[] objectives;
    public Transform[] startPositions;
    public int[] enemiesToKill;
    // Left empty (null) for a level without a pick-up spot.
    public Transform[] pickUpPositions;

    public delegate void LevelType(int type);
    public static event LevelType SetLevelType;
    public delegate void LevelObjectiveText(string objectiveText);
    public static event LevelObjectiveText SetLevelObjectiveText;
    public delegate void Weaponary();
    public static event Weaponary ShowWeaponary;
    public delegate void StartPosition(Transform startPosition);
    public static event StartPosition SetStartPosition;
    public delegate void EnemiesToKill(int enemyCount);
    public static event EnemiesToKill SetEnemiesToKill;
    public delegate void PickUpPosition(Transform pickingPosition);
    public static event PickUpPosition SetPickUpPosition;

    /// <summary>
    /// Runs in Start rather than OnEnable, so GamePlayManager, turned on in the same frame, has
    /// already subscribed.
    /// </summary>
    void Start()
    {
        int level = GameConstants.currentLevel;
        levels[level].SetActive(true);
        if (SetLevelType != null)
        {
            SetLevelType(levelTypes[level]);
        }
        if (SetStartPosition != null)
        {
            SetStartPosition(startPositions[level]);
        }
        if (SetEnemiesToKill != null)
        {
            SetEnemiesToKill(enemiesToKill[level]);
        }
        if (pickUpPositions[level] != null && SetPickUpPosition != null)
        {
            SetPickUpPosition(pickUpPositions[level]);
        }
        // Shooting and dual levels carry the miniGun and the rocket launcher.
        if ((levelTypes[level] == 1 || levelTypes[level] == 3) && ShowWeaponary != null)
        {
            ShowWeaponary();
        }
    }

    public void SetObjectiveText()
    {
        if (SetLevelObjectiveText != null)
        {
            SetLevelObjectiveText(objectives[GameConstants.currentLevel]);
        }
    }
}
