/*
 * Exercises level play on fully built level scenes: pause-menu navigation, winning by deliveries,
 * star ratings, saving progress, the tutorial, swipe input and the lever-worked gate. Each test
 * enters a level through the splash and main menu, then drives it with direct handler calls,
 * raised delivery events, faked touches and counted frames. Outcomes are read back from UI
 * objects, saved keys, the active build index and printed sound lines. Frame counts passed to
 * Scenes.Play are the timing contract for delayed effects such as the end screen.
 */
using System.Collections.Generic;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// Levels and the rules they rest on, on level scenes built as the example builds them: a closed
/// gate worked by a lever, a player, two deliveries to win in at least ten steps.
/// </summary>
public class LevelTests : GameTest {

   /// <summary>
   /// Going through the splash first fills the save state and managers a level scene expects; level
   /// n sits at build index nonLevelScenes + n.
   /// </summary>
   static void EnterLevel (int number) {
      StartGame ();
      Load (ScenesController.nonLevelScenes + number);
   }

   /// <summary>
   /// A win needs two deliveries on these scenes; one delivery changes nothing saved.
   /// </summary>
   static void Deliver (int times) {
      for (int i = 0; i < times; i++)
         EventsManager.TriggerEvent (EventsManager.OnPlayerDelivery);
   }

   /// <summary>
   /// Replaces all touches with a single one and runs one frame, so each call is one sampled touch
   /// phase.
   /// </summary>
   static void Touch (TouchPhase phase, float x, float y) {
      Input.touches = new[] { new Touch { phase = phase, position = new Vector2 (x, y) } };
      Scenes.Play (1);
   }

   static int StarsShown (PauseMenuUI pause) {
      return (pause.star1.activeSelf ? 1 : 0) + (pause.star2.activeSelf ? 1 : 0) + (pause.star3.activeSelf ? 1 : 0);
   }

   [Fact]
   public void PauseMenuPausesResumesRestartsAndLoadsScenes () {
      EnterLevel (2);
      PauseMenuUI pause = Find<PauseMenuUI> ();
      Assert.Equal ("Level 2", pause.LevelNumberText.GetComponent<Text> ().text);
      pause.OnClickedPause ();
      Assert.True (pause.MenuOpen.activeSelf && !pause.MenuClosed.activeSelf);
      pause.OnClickedResume ();
      Assert.True (!pause.MenuOpen.activeSelf && pause.MenuClosed.activeSelf);
      pause.OnClickedRestart ();
      Assert.Equal (1, Find<LevelController> ().retries);

      // Loading scene 6 (level 2) each time makes the targets relative: next is 7, previous is 5,
      // level select is 2 and quit is the main menu at 1.
      foreach ((string button, int scene) in new[] { ("OnClickedLevelSelect", 2), ("OnClickedQuit", 1), ("OnClickedNextLevel", 7), ("OnClickedPreviousLevel", 5) }) {
         Load (6);
         Click (Find<PauseMenuUI> (), button);
         Assert.Equal (scene, ActiveScene);
      }
   }

   [Fact]
   public void LastDeliveryWinsSavesAndShowsTheEndScreen () {
      EnterLevel (2);
      PauseMenuUI pause = Find<PauseMenuUI> ();
      // Fifteen steps against the level's ten falls in the two-star band, which the saved rating
      // and star count confirm below.
      Find<LevelController> ().steps = 15;
      Deliver (1);
      // Arrays are zero-based by level, so index 1 is level 2; the win also raises unlockedLevels
      // to 3.
      Assert.False (SaveLoadManager.levelsCompleted[1]);
      Deliver (1);
      Assert.True (SaveLoadManager.levelsCompleted[1]);
      Assert.Equal (2, SaveGame.Load<int[]> ("levelRatings")[1]);
      Assert.Equal (3, SaveGame.Load<int> ("unlockedLevels"));
      Assert.False (pause.MenuClosed.activeSelf);

      // The end screen stays hidden through 55 frames and appears by 65, so the win is shown with
      // a delay.
      Scenes.Play (55);
      Assert.False (pause.LevelCleared.activeSelf);
      Scenes.Play (10);
      Assert.True (pause.LevelCleared.activeSelf);
      Assert.Equal ("Level 2 Completed!", pause.levelWonText.text);
      Assert.Equal ("Steps: 15 / 10", pause.stepsText.text);
      Assert.Equal ("Retries: 0", pause.retriesText.text);
      Assert.Equal ("Next", pause.nextButtonText.text);
      Assert.Equal (1, Count ("Sound: Level End"));
      // By this point the panel has scaled up to one and the stars have appeared one by one, each
      // playing its own sound once.
      Scenes.Play (100);
      AssertNear (Vector3.one, pause.LevelCleared.transform.localScale);
      Assert.Equal (2, StarsShown (pause));
      Assert.Equal ((1, 1, 0), (Count ("Sound: Star 1"), Count ("Sound: Star 2"), Count ("Sound: Star 3")));

      // Restart must hide the end panel and clear every star, or a replay would start over the old
      // result.
      pause.OnClickedRestart ();
      Assert.False (pause.LevelCleared.activeSelf);
      Assert.Equal (0, StarsShown (pause));
   }

   [Fact]
   public void EfficiencyHasThreeBandsAndTheRatingKeepsTheBest () {
      EnterLevel (3);
      LevelController controller = Find<LevelController> ();
      // Bands against a ten-step target: 10 gives 3, 11 through 20 gives 2, 21 gives 1, so two
      // stars reach up to double the target.
      foreach ((int steps, int stars) in new[] { (10, 3), (11, 2), (20, 2), (21, 1) }) {
         controller.steps = steps;
         Assert.Equal (stars, controller.GetEfficiency ());
      }
      // The controller still holds 21 steps, so this win earns one star; the stored 2 survives
      // because only a better rating replaces it.
      SaveLoadManager.levelRatings[2] = 2;
      Deliver (2);
      Assert.Equal (2, SaveLoadManager.levelRatings[2]);
   }

   [Fact]
   public void WinningLevel40LeadsToTheEndText () {
      EnterLevel (40);
      PauseMenuUI pause = Find<PauseMenuUI> ();
      // Twenty-one retries on level 40 select the special message instead of a plain completion
      // line.
      Find<LevelController> ().retries = 21;
      Deliver (2);
      Scenes.Play (70);
      Assert.Equal ("Credits", pause.nextButtonText.text);
      Assert.Equal ("You need help brother", pause.levelWonText.text);
      Assert.Equal (40, SaveLoadManager.lastPlayedLevel);
      Click (pause, "OnClickedNextLevel");
      // Next on level 40 goes to scene 4, where the credits screen then shows its end text instead
      // of the credits.
      Assert.Equal (4, ActiveScene);
      Scenes.Play (1);
      Assert.True (Find<CreditsUI> ().endText.activeSelf && !Find<CreditsUI> ().creditsText.activeSelf);
   }

   [Fact]
   public void TutorialFollowsSwipesWinsAndItsButtons () {
      EnterLevel (1);
      List<LevelTutorial> tutorials = Scenes.Get<List<LevelTutorial>> (Tutorial.instance, "levelTutorials");
      LevelTutorial tutorial = tutorials[0];
      Assert.True (tutorial.active && !tutorials[1].active);
      Assert.True (Scenes.Get<List<GameObject>> (tutorial, "steps")[0].activeSelf);

      // A 100-pixel move right advances the tutorial to step 1 at once; step 2 follows only after
      // further frames.
      Touch (TouchPhase.Began, 500, 500);
      Touch (TouchPhase.Moved, 600, 500);
      Assert.Equal (1, tutorial.currentStep);
      Scenes.Play (35);
      Assert.Equal (2, tutorial.currentStep);
      Touch (TouchPhase.Ended, 600, 500);
      Input.touches = new Touch[0];

      // Next, then the two winning deliveries, land on step 4; Previous steps back and shows that
      // step's object.
      tutorial.Next ();
      Deliver (2);
      Assert.Equal (4, tutorial.currentStep);
      tutorial.Previous ();
      Assert.Equal (3, tutorial.currentStep);
      Assert.True (Scenes.Get<List<GameObject>> (tutorial, "steps")[3].activeSelf);
   }

   [Fact]
   public void SwipesPastTheThresholdSetTheAxesUntilRelease () {
      StartGame ();
      // A 30-pixel drag leaves both axes at zero while a 40-by-20 drag sets Horizontal, so the
      // swipe threshold lies between those distances.
      Touch (TouchPhase.Began, 500, 500);
      Touch (TouchPhase.Moved, 530, 500);
      Assert.Equal ((0, 0), (CrossPlatformInputManager.GetAxis ("Horizontal"), CrossPlatformInputManager.GetAxis ("Vertical")));
      Touch (TouchPhase.Moved, 540, 520);
      Assert.Equal (1, CrossPlatformInputManager.GetAxis ("Horizontal"));
      // Each move is measured from the touch-down point at (500, 500), and the larger offset picks
      // the axis: (-50, -20) gives Horizontal -1, (0, -50) gives Vertical -1.
      Touch (TouchPhase.Moved, 450, 480);
      Assert.Equal (-1, CrossPlatformInputManager.GetAxis ("Horizontal"));
      Touch (TouchPhase.Moved, 500, 450);
      Assert.Equal (-1, CrossPlatformInputManager.GetAxis ("Vertical"));
      Touch (TouchPhase.Moved, 500, 550);
      Assert.Equal (1, CrossPlatformInputManager.GetAxis ("Vertical"));
      Touch (TouchPhase.Ended, 500, 550);
      Assert.Equal ((0, 0), (CrossPlatformInputManager.GetAxis ("Horizontal"), CrossPlatformInputManager.GetAxis ("Vertical")));

      Touch (TouchPhase.Began, 500, 500);
      Touch (TouchPhase.Moved, 600, 500);
      // A cancelled touch clears the axes just as a lifted one does.
      Touch (TouchPhase.Canceled, 600, 500);
      Assert.Equal (0, CrossPlatformInputManager.GetAxis ("Horizontal"));

      Touch (TouchPhase.Began, 500, 500);
      Touch (TouchPhase.Moved, 600, 500);
      // With a second touch still held after the swipe finger lifts, the axes must still come back
      // to zero.
      Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2 (600, 500) }, new Touch { phase = TouchPhase.Stationary, position = new Vector2 (100, 900) } };
      Scenes.Play (1);
      Touch (TouchPhase.Stationary, 100, 900);
      Assert.Equal ((0, 0), (CrossPlatformInputManager.GetAxis ("Horizontal"), CrossPlatformInputManager.GetAxis ("Vertical")));
   }

   [Fact]
   public void LeverTogglesTheGateAndResetRestoresIt () {
      EnterLevel (2);
      Gate gate = Find<Gate> ();
      BoxCollider2D collider = gate.GetComponent<BoxCollider2D> ();
      // Frames let the gate settle; closed means a 3×3 scale with its collider on, open means
      // 1.2×1.2 with it off.
      Scenes.Play (15);
      Assert.True (!gate.open && collider.enabled);
      AssertNear (new Vector3 (3, 3, 1), gate.transform.localScale);
      Assert.Equal (new List<Lever> { Find<Lever> () }, gate.levers);

      Find<Lever> ().Pull ();
      Scenes.Play (15);
      Assert.True (gate.open && !collider.enabled);
      AssertNear (new Vector3 (1.2f, 1.2f, 1), gate.transform.localScale);
      // Reset closes the gate, and calling it again on a closed gate keeps it closed.
      gate.Reset ();
      Assert.False (gate.open);
      gate.Reset ();
      Assert.False (gate.open);

      // OnValidate applies the scale for whatever open holds, so editing the field directly also
      // updates the look.
      EngineLoop.Send (gate, "OnValidate");
      AssertNear (new Vector3 (3, 3, 1), gate.transform.localScale);
      gate.open = true;
      EngineLoop.Send (gate, "OnValidate");
      AssertNear (new Vector3 (1.2f, 1.2f, 1), gate.transform.localScale);
   }

   [Fact]
   public void GateClosingOnThePlayerKillsItAndRestartBringsItBack () {
      EnterLevel (2);
      Gate gate = Find<Gate> ();
      Lever lever = Find<Lever> ();
      PlayerController player = Find<PlayerController> ();
      PauseMenuUI pause = Find<PauseMenuUI> ();
      lever.Pull ();
      // The player is reported inside the open gate, so pulling the lever again closes the gate on
      // it and deactivates the player.
      gate.OnTriggerStay2D (player.GetComponent<Collider2D> ());
      lever.Pull ();
      Assert.False (player.gameObject.activeSelf);
      EngineLoop.Send (gate, "OnTriggerExit2D", player.GetComponent<Collider2D> ());
      // The end panel comes up again here, but with an empty retries line.
      Scenes.Play (65);
      Assert.True (pause.LevelCleared.activeSelf);
      Assert.Equal ("", pause.retriesText.text);

      lever.Pull ();
      // Restart must reactivate the player, close the gate and hide the panel even though the
      // lever was pulled last.
      pause.OnClickedRestart ();
      Assert.True (player.gameObject.activeSelf);
      Assert.False (gate.open);
      Assert.False (pause.LevelCleared.activeSelf);
   }
}
