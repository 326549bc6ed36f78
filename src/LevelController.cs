using UnityEngine;

/// <summary>
/// Counts deliveries toward the level's goal, records the win and restarts the level.
/// </summary>
public class LevelController : MonoBehaviour
{
    public Level level;
    public int retries, steps, minimumStepsRequired;

    PauseMenuUI pauseMenu;

    private void Start()
    {
        pauseMenu = FindObjectOfType<PauseMenuUI>();
        EventsManager.Subscribe(EventsManager.OnPlayerDelivery, OnPlayerDelivery);
        EventsManager.Subscribe(EventsManager.OnPlayerDeath, OnPlayerDeath);
    }

    void OnPlayerDelivery()
    {
        level.pointsDelivered++;
        if (level.pointsDelivered != level.pointsRequired)
            return;

        // Level N is stored at index N-1; the rating keeps the best of the old and the new one.
        int n = ScenesController.GetCurrentLevel();
        SaveLoadManager.levelsCompleted[n - 1] = true;
        SaveLoadManager.levelRatings[n - 1] = Mathf.Max(SaveLoadManager.levelRatings[n - 1], GetEfficiency());
        SaveLoadManager.UnlockNextLevel();

        EventsManager.TriggerEvent(EventsManager.OnLevelWon);
        if (Tutorial.instance)
        {
            Tutorial.PlayerWin.Invoke();
        }
        pauseMenu.OnLevelEnded(true);
    }

    void OnPlayerDeath()
    {
        pauseMenu.OnLevelEnded(false);
    }

    /// <summary>
    /// 3 stars up to minimumStepsRequired, 2 up to twice it, else 1.
    /// </summary>
    public int GetEfficiency()
    {
        if (steps <= minimumStepsRequired)
            return 3;
        if (steps <= minimumStepsRequired * 2)
            return 2;
        return 1;
    }

    public void Reset()
    {
        retries++;
        steps = 0;
        level.pointsDelivered = 0;
        foreach (PlayerController player in level.players)
        {
            player.gameObject.SetActive(true);
        }
        foreach (Gate gate in level.gates)
        {
            gate.Reset();
        }
        EventsManager.TriggerEvent(EventsManager.OnLevelRestart);
    }
}
