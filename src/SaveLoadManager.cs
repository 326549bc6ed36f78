/*
 * Holds player progress in static fields and persists it with SaveGame. Unlocked and last played
 * levels are read in Awake, and ratings and completion flags in Start. Saving happens on every
 * scene load, on quit and whenever UnlockNextLevel is called.
 */
using BayatGames.SaveGameFree;
using UnityEngine;

public class SaveLoadManager : MonoBehaviour {

   public bool resetUnlockedLevels;
   public bool resetEverything;

   public static int[] levelRatings = new int[ScenesController.NUMBER_OF_LEVELS];
   public static bool[] levelsCompleted = new bool[ScenesController.NUMBER_OF_LEVELS];

   public static SaveLoadManager instance;


   public static int unlockedLevels;
   public static int lastPlayedLevel;

   private void Awake () {

      if (instance) {
         Destroy (gameObject);
      } else
         instance = this;

      DontDestroyOnLoad (gameObject);

      // The reset flag skips loading and restarts progress at level 1. resetEverything then wipes
      // the store but leaves the values already in memory.
      if (!resetUnlockedLevels)
         Load ();
      else
         unlockedLevels = 1;

      if (resetEverything)
         SaveGame.DeleteAll ();

   }

   // Use this for initialization
   void Start () {
      levelRatings = SaveGame.Exists("levelRatings") ? SaveGame.Load<int[]> ("levelRatings") : new int[ScenesController.NUMBER_OF_LEVELS];
      levelsCompleted = SaveGame.Exists("levelsCompleted") ? SaveGame.Load<bool[]> ("levelsCompleted") : new bool[ScenesController.NUMBER_OF_LEVELS];

      // Every level before the highest unlocked one counts as completed: with unlockedLevels 5,
      // indices 0 to 3 (levels 1 to 4) are marked.
      for (int i = 0; i < unlockedLevels - 1; i++)
      {
         levelsCompleted[i] = true;
      }

      DontDestroyOnLoad (gameObject);
      Logger.Log ("unlocked Levels : " + unlockedLevels);
   }

   private void Load () {
      unlockedLevels = SaveGame.Load<int> ("unlockedLevels", 1);
      // A stored 0 is raised to 1 so that level 1 stays playable.
      if (unlockedLevels == 0)
         unlockedLevels = 1;

      lastPlayedLevel = SaveGame.Load<int> ("lastPlayedLevel", 1);
      Logger.Log ("unlocked Levels : " + unlockedLevels);
   }

   public static void Save () {
      SaveGame.Save<int> ("unlockedLevels", unlockedLevels);
      SaveGame.Save<int> ("lastPlayedLevel", lastPlayedLevel);
      SaveGame.Save<int[]> ("levelRatings", levelRatings);
   }

   private void OnApplicationQuit () {
      Save ();

   }

   private void OnLevelWasLoaded (int level) {

      // Build index 9 is level 5. Menu scenes give zero or negative levels, so they never raise
      // unlockedLevels or lastPlayedLevel.
      if (ScenesController.GetCurrentLevel () > unlockedLevels) {
         unlockedLevels = ScenesController.GetCurrentLevel ();
         Logger.Log ("unlocked Levels : " + unlockedLevels);
      }

      if (ScenesController.GetCurrentLevel () > 0 && ScenesController.GetCurrentLevel () <= ScenesController.NUMBER_OF_LEVELS)
         lastPlayedLevel = ScenesController.GetCurrentLevel ();

      Save ();
   }

   public static void UnlockNextLevel () {

      // On level 7 with 7 unlocked, this unlocks 8 and sets lastPlayedLevel to 8. On level 40 the
      // unlock goes to 41 while lastPlayedLevel stays unchanged.
      if (unlockedLevels < ScenesController.GetCurrentLevel () + 1 && ScenesController.GetCurrentLevel () > 0) {
         unlockedLevels = ScenesController.GetCurrentLevel () + 1;
      }

      if (ScenesController.GetCurrentLevel () < ScenesController.NUMBER_OF_LEVELS)
         lastPlayedLevel = ScenesController.GetCurrentLevel () + 1;

      Save ();
   }

}
