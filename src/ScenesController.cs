/*
 * Persists across scenes and maps named destinations and level numbers to build indices. Indices 0
 * to 4 are the splash, main menu, level select, settings and credits scenes, and level n sits at
 * index n + 4. From the splash scene it moves to the main menu after splashScreenTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesController : MonoBehaviour {

   /// <summary>
   /// Level n loads build index n + 4, so level 1 is index 5, the same scene FirstLevel opens.
   /// </summary>
   public const int nonLevelScenes = 4;
   public const int NUMBER_OF_LEVELS = 40;

   public static Scene previousScene;
   public static Scene currentScene;

   public static int currentLevelNumber;

   public float splashScreenTime;

   public enum Destination {
      MainMenu,
      LevelSelect,
      Settings,
      NextLevel,
      PreviousLevel,
      FirstLevel,
      Credits
   }

   private void Awake () {

      DontDestroyOnLoad (gameObject);

   }

   void Start () {

      currentScene = SceneManager.GetActiveScene ();

      if (currentScene == SceneManager.GetSceneByBuildIndex (0)) {
         StartCoroutine ("LeaveSplashScreen");
      }

   }

   IEnumerator LeaveSplashScreen () {

      yield return new WaitForSeconds (splashScreenTime);

      GoTo (Destination.MainMenu);

      yield return null;

   }

   public static int GetCurrentLevel () {

      // Also caches the result in currentLevelNumber. Non-level scenes give values from -4 to 0.
      return currentLevelNumber = SceneManager.GetActiveScene ().buildIndex - nonLevelScenes;
   }

   public static void GoTo (Destination destinationScene) {

      switch (destinationScene) {
         case Destination.MainMenu:
            SceneManager.LoadScene (1);
            break;
         case Destination.LevelSelect:
            SceneManager.LoadScene (2);
            break;
         case Destination.Settings:
            SceneManager.LoadScene (3);
            break;
         // Next and previous step one build index from the active scene, so they follow level
         // order only inside the level range.
         case Destination.NextLevel:
            SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex + 1);
            break;
         case Destination.PreviousLevel:
            SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex - 1);
            break;
         case Destination.FirstLevel:
            SceneManager.LoadScene (5);
            break;
         case Destination.Credits:
            SceneManager.LoadScene (4);
            break;
      }

   }

   public static void GoToLevel (int levelNumber) {
      SceneManager.LoadScene (levelNumber + nonLevelScenes);
   }

   public static void ExitGame () {
      Application.Quit ();
   }

}
