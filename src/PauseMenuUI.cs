/*
 * Runs the in-level pause menu and the end-of-level panel. Pause and resume swap the MenuOpen and
 * MenuClosed objects, with show tracking which is up. Every button plays a click through
 * AudioManager before acting. OnLevelEnded hides both menus and waits delayBeforeWinMenu seconds.
 * ShowWinMenu then scales in LevelCleared, fills its texts from LevelController and runs
 * StarRating to reveal stars half a second apart. OnLevelRestart, subscribed in Start, clears the
 * panel again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuUI : MonoBehaviour
{
    //Audio
    AudioManager audioManager;


    //UI
    public GameObject    MenuOpen, MenuClosed;
    public GameObject    LevelNumberText;
    public bool          show = true;
    public LevelController levelController;

    private void Awake()
    {
        // Built once from the current level number, and ShowWinMenu reuses this text, e.g. level 7
        // gives "Level 7" and later "Level 7 Completed!".
        LevelNumberText.GetComponent<Text>().text = ("Level " + ScenesController.GetCurrentLevel());
        levelController = FindObjectOfType<LevelController>();
    }

    //win level
    [Space]
    [Header("Win Menu")]
    public float       delayBeforeWinMenu;
    public GameObject    LevelCleared;
    public Text          retriesText,
        levelWonText,
        stepsText,
        nextButtonText;
    public GameObject star1, star2, star3;
    private void Start()
    {
        // audioManager is only assigned here, so every handler that plays a sound relies on Start
        // having run first.
        audioManager = AudioManager.instance;
        EventsManager.Subscribe(EventsManager.OnLevelRestart, OnLevelRestart);
    }

    private void Show()
    {
        MenuOpen.SetActive(true);
        MenuClosed.SetActive(false);
        show = true;
    }

    private void PlayClickSound()
    {
        audioManager.Play("UI Click");
    }

    private void Hide()
    {
        MenuOpen.SetActive(false);
        MenuClosed.SetActive(true);

        show = false;
    }

    public void OnClickedResume()
    {
        PlayClickSound();
        Hide();
    }
    public void OnClickedRestart()
    {
        PlayClickSound();
        // The level is reset before the menu hides, so the menu closes onto the restarted level.
        levelController.Reset();
        Hide();
    }

    public void OnClickedPause()
    {
        PlayClickSound();
        Show();
    }

    public void OnClickedLevelSelect()
    {
        PlayClickSound();

        ScenesController.GoTo(ScenesController.Destination.LevelSelect);
    }

    public void OnClickedQuit()
    {
        PlayClickSound();

        ScenesController.GoTo(ScenesController.Destination.MainMenu);
    }

    public void OnClickedNextLevel()
    {
        PlayClickSound();
        // Level 40 is the last level, the one whose button ShowWinMenu labels "Credits".
        if(ScenesController.GetCurrentLevel() < ScenesController.NUMBER_OF_LEVELS)
        {
            ScenesController.GoTo(ScenesController.Destination.NextLevel);
        }
        else
        {
            ScenesController.GoTo(ScenesController.Destination.Credits);
        }
    }

    public void OnClickedPreviousLevel()
    {
        PlayClickSound();
        ScenesController.GoTo(ScenesController.Destination.PreviousLevel);
    }

    public void OnLevelEnded(bool won)
    {
        // Retries are written only on a win, but both menus are hidden and the panel is queued
        // either way.
        if(won)
        {
            retriesText.text = "Retries: " + levelController.retries;
        }

        MenuClosed.SetActive(false);
        MenuOpen.SetActive(false);
        StartCoroutine(QueueWinMenu());
    }
    
    public IEnumerator QueueWinMenu()
    {
        yield return new WaitForSeconds(delayBeforeWinMenu);
        ShowWinMenu();

        yield return null;
    }
    
    private void ShowWinMenu()
    {
        // Starting from zero scale means the BasicAnimator resize to Vector3.one grows the panel
        // in from nothing.
        LevelCleared.transform.localScale = Vector3.zero;
        LevelCleared.SetActive(true);
        LevelCleared.GetComponent<BasicAnimator>().ResizeOverTime(Vector3.one, .2f);
        
        
        audioManager.Play("Level End");
        
        levelWonText.text = (LevelNumberText.GetComponent<Text>().text + " Completed!");
        if (ScenesController.GetCurrentLevel() == ScenesController.NUMBER_OF_LEVELS)
        {
            nextButtonText.text = "Credits";

        }
        // Checked after the completed text is set, so 21 or more retries replaces that text.
        if (levelController.retries > 20)
        {
            levelWonText.text = "You need help brother";
        }
        // E.g. 14 steps against a minimum of 10 reads "Steps: 14 / 10".
        stepsText.text = ("Steps: " + levelController.steps+" / "+ levelController.minimumStepsRequired);
        
        StartCoroutine(StarRating());
    }
    private IEnumerator StarRating()
    {
        // Efficiency is read once up front. Star 1 shows after 0.5 s, star 2 after 1 s if
        // efficiency is at least 2, and star 3 after 1.5 s if it is at least 3.
        int efficiency = levelController.GetEfficiency();
        yield return new WaitForSeconds(0.5f);

        // The guard stops star 1 replaying its sound while already shown; stars 2 and 3 have no
        // such guard.
        if (!star1.activeSelf)
        {
            star1.SetActive(true);
            audioManager.Play("Star 1");
        }
        yield return new WaitForSeconds(0.5f);
        if (efficiency > 1)
        {
            star2.SetActive(true);
                audioManager.Play("Star 2");
        }
        yield return new WaitForSeconds(0.5f);
        if (efficiency > 2)
        {
            audioManager.Play("Star 3");
            star3.SetActive(true);
        }
        yield return null;
    }

    /// <summary>
    /// Hides the panel and all three stars so the next StarRating starts from an empty row.
    /// </summary>
    public void OnLevelRestart()
    {
        LevelCleared.SetActive(false);
       star3.SetActive(false);
       star2.SetActive(false);
       star1.SetActive(false);
    }
}
