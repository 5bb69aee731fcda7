using UnityEngine;

/// <summary>
/// Wave levels: shows the objective, then sends the enemies in waves; each wave cleared sends the
/// next, and after the last the waves start again from the first.
/// </summary>
public class RobotBattleHandler : MonoBehaviour
{
    // Each wave is a root whose children are its enemies.
    public GameObject[] waves;
    int currentWave;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    public delegate void EnemiesToKill(int enemyCount);
    public static event EnemiesToKill SetEnemiesToKill;

    void Start()
    {
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
        ManageEnemies();
    }

    public void ManageEnemies()
    {
        GameObject wave = Instantiate(waves[currentWave]);
        wave.SetActive(true);
        if (SetEnemiesToKill != null)
        {
            SetEnemiesToKill(wave.transform.childCount);
        }
        currentWave++;
        if (currentWave == waves.Length)
        {
            currentWave = 0;
        }
    }
}
