/*
 * Plays the engine's part for the example: it builds each scene's objects in code and drives
 * frames through EngineLoop. Build picks a builder by build index. Every builder makes objects
 * with Make, which leaves them inactive and queues them in the shared loading list, then sets
 * component fields with Add and ends with Activate, so no Awake or OnEnable runs before its fields
 * are set. Play runs frames and calls Build right after any frame that loaded a scene, because
 * RunFrame switches the scene but makes none of its objects. The mixer made in Splash is handed on
 * to Settings, so Settings needs a Splash built before it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds each scene's objects as the scene holds them and runs frames. An
/// object is built inactive, its fields are set as the scene loader sets them, then it is activated.
/// </summary>
public static class Scenes {

   /// <summary>
   /// One frame at 60 frames per second, about 0.0167 s; since RunFrame adds it to the clock each
   /// frame, a WaitForSeconds(1) resumes after about 60 frames.
   /// </summary>
   public const float frameTime = 1 / 60f;

   /// <summary>
   /// Display names by build index for the first five scenes; Build shows any higher index as a
   /// level number instead.
   /// </summary>
   static readonly string[] names = { "Splash", "Main Menu", "Level Select", "Settings", "Credits" };
   /// <summary>
   /// Splash turns each name into one Sound; only "Cave Ambience" becomes looping music, and all
   /// the others are SFX.
   /// </summary>
   static readonly string[] soundNames = { "Cave Ambience", "UI Click", "Bug Report", "Level End", "Star 1", "Star 2", "Star 3", "PlayerMove" };
   /// <summary>
   /// Reaches private serialized fields as well as public ones; static fields are not found.
   /// </summary>
   const BindingFlags anyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

   // The audio mixer asset that the splash's AudioManager and the settings scene share.
   public static AudioMixer mixer;

   /// <summary>
   /// Holds what Make queued since the last Activate, and all builders share it, so a builder that
   /// skips Activate leaves its objects to be switched on with the next scene's.
   /// </summary>
   static readonly List<GameObject> loading = new List<GameObject> ();

   /// <summary>
   /// Runs frames until the game quits; each scene that a frame loads is built after it.
   /// </summary>
   public static void Play (int frames) {
      // Stops early once Application.Quit has set running to false, so frames left over after an
      // exit are not run.
      for (int i = 0; i < frames && EngineLoop.running; i++) {
         // The new scene's objects are made here, after the frame that loaded it; they wake at
         // Activate and get Start in the next frame.
         if (EngineLoop.RunFrame (frameTime))
            Build (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex);
      }
   }

   public static void Build (int index) {
      // An index past the named ones is shown as the level number LevelScene receives, the index
      // minus ScenesController.nonLevelScenes.
      Console.WriteLine ("Scene: " + (index < names.Length ? names[index] : "Level " + (index - ScenesController.nonLevelScenes)));
      switch (index) {
         case 0: Splash (); break;
         case 1: MainMenu (); break;
         case 2: LevelSelect (); break;
         case 3: Settings (); break;
         case 4: Credits (); break;
         default: LevelScene (index - ScenesController.nonLevelScenes); break;
      }
   }

   /// <summary>
   /// The reset flags go straight into SaveLoadManager's fields; Build always passes false, so a
   /// wiped save needs a direct call. Each call makes a new mixer, which a Settings built later
   /// receives.
   /// </summary>
   public static void Splash (bool resetUnlockedLevels = false, bool resetEverything = false) {
      mixer = new AudioMixer ();
      List<Sound> sounds = new List<Sound> ();
      foreach (string name in soundNames) {
         bool music = name == "Cave Ambience";
         // Each clip is a blank AudioClip named after its sound, so playing it only prints that
         // name.
         sounds.Add (new Sound { name = name, clip = new AudioClip { name = name }, type = music ? Sound.soundType.Music : Sound.soundType.SFX, loop = music });
      }
      Add<ScenesController> (Make ("ScenesController"), ("splashScreenTime", 2f));
      Add<SaveLoadManager> (Make ("SaveLoadManager"), ("resetUnlockedLevels", resetUnlockedLevels), ("resetEverything", resetEverything));
      // This mixer is the same instance that Settings later hands to SettingsUI.
      Add<AudioManager> (Make ("AudioManager"), ("mainMixer", mixer), ("musicGroup", new AudioMixerGroup ()), ("sfxGroup", new AudioMixerGroup ()), ("sounds", sounds));
      Add<SwipeInput> (Make ("SwipeInput"));
      // Objects activate in Make order, so ScenesController wakes first and SwipeInput last.
      Activate ();
   }

   static void MainMenu () {
      GameObject canvas = Make ("Canvas");
      GameObject menuPanel = Make ("Main Menu Panel", canvas);
      // The bug report panel is made inactive and never queued. Its child input is still queued,
      // and EngineLoop checks only each object's own flag, so the input counts as active.
      GameObject bugPanel = Make ("Bug Report Panel", canvas, false);
      GameObject input = Make ("Bug Report Input", bugPanel);
      Text bugReportText = Add<Text> (Make ("Bug Report Text", input));
      // The Text is made first so it can be given as textComponent; setting the field's text then
      // also writes into bugReportText.
      Add<InputField> (input, ("textComponent", bugReportText));
      // Every object it refers to must already exist when Add sets the fields, and the Exit
      // listener below needs the returned instance.
      MainMenuUI menu = Add<MainMenuUI> (canvas, ("mainMenuPanel", menuPanel), ("bugReportPanel", bugPanel),
         ("startText", Add<Text> (Make ("Start Text", menuPanel))), ("bugReportText", bugReportText),
         ("emailText", Add<Text> (Make ("Email Text", bugPanel))), ("thankYouNote", Make ("Thank You Note", bugPanel, false)));
      // This is the only Button the menu builder makes, which is how the example finds it with
      // FindObjectOfType<Button>.
      Add<Button> (Make ("Exit Button", menuPanel)).onClick.AddListener (menu.OnClickedExit);
      Activate ();
   }

   static void LevelSelect () {
      GameObject canvas = Make ("Canvas");
      // The canvas comes first in Make order, so this component's Awake and OnEnable run while the
      // level buttons are still inactive; its Start, a frame later, sees them all active.
      Add<LevelSelectUI> (canvas);
      for (int n = 1; n <= ScenesController.NUMBER_OF_LEVELS; n++) {
         GameObject button = Make ("Level " + n, canvas);
         // Button n gets a Text child holding n; for example, the third shows "3".
         Add<Text> (Make ("Number", button), ("text", n.ToString ()));
         Add<Button> (button);
         Add<LevelSelectButtonUI> (button, ("star1", Make ("Star 1", button)), ("star2", Make ("Star 2", button)), ("star3", Make ("Star 3", button)));
      }
      Activate ();
   }

   static void Settings () {
      GameObject canvas = Make ("Canvas");
      // If no Splash has run yet, mixer is still null and SettingsUI gets null.
      Add<SettingsUI> (canvas, ("mixer", mixer), ("settingsPanel", Make ("Settings Panel", canvas)),
         ("musicVolumeSlider", Add<Slider> (Make ("Music Volume", canvas))), ("sfxVolumeSlider", Add<Slider> (Make ("Sfx Volume", canvas))),
         ("masterVolumeSlider", Add<Slider> (Make ("Master Volume", canvas))), ("adsFrequencySlider", Add<Slider> (Make ("Ads Frequency", canvas))),
         ("adsSliderText", Add<Text> (Make ("Ads Text", canvas))));
      Activate ();
   }

   static void Credits () {
      GameObject canvas = Make ("Canvas");
      Add<CreditsUI> (canvas, ("creditsText", Make ("Credits Text", canvas)), ("endText", Make ("End Text", canvas)));
      Activate ();
   }

   /// <summary>
   /// Every level holds a closed gate worked by a lever, a player, and two deliveries to make in at
   /// least ten steps; level 1 also holds the tutorials, of which the first has five steps.
   /// </summary>
   static void LevelScene (int number) {
      // Made first so it is awake before anything else in the level activates.
      Add<EventsManager> (Make ("EventsManager"));

      GameObject gateObject = Make ("Gate");
      Add<SpriteRenderer> (gateObject);
      Add<BoxCollider2D> (gateObject);
      // The sprite renderer and collider are added before Gate, so they already exist when Gate
      // wakes.
      Gate gate = Add<Gate> (gateObject, ("timeToOpen", .2f), ("openSize", new Vector3 (1.2f, 1.2f, 1)), ("closedSize", new Vector3 (3, 3, 1)),
         ("basicAnimator", Add<BasicAnimator> (gateObject)));

      GameObject playerObject = Make ("Player");
      Add<TagsController> (playerObject).tags.collision = Tags.CollisionTag.Player;
      Add<BoxCollider2D> (playerObject);
      PlayerController player = Add<PlayerController> (playerObject);
      // The lever lists the gate now; Lever.Start registers it back with the gate in the first
      // frame.
      Lever lever = Add<Lever> (Make ("Lever"), ("gates", new List<Gate> { gate }));

      // With pointsRequired 2, the second delivery wins. With minimumStepsRequired 10,
      // GetEfficiency gives 3 stars for up to 10 steps, 2 for 11 to 20 and 1 above that.
      Add<LevelController> (Make ("LevelController"), ("minimumStepsRequired", 10), ("level", new Level {
         ID = number, levelNumber = number, pointsRequired = 2,
         players = new List<PlayerController> { player }, gates = new List<Gate> { gate }, levers = new List<Lever> { lever }
      }));

      GameObject canvas = Make ("Canvas");
      // Made off and never queued, so its BasicAnimator stays asleep until something turns the
      // object on.
      GameObject cleared = Make ("Level Cleared", canvas, false);
      Add<BasicAnimator> (cleared);
      // LevelNumberText takes the Text's GameObject, not the Text itself.
      Add<PauseMenuUI> (canvas, ("MenuOpen", Make ("Menu Open", canvas, false)), ("MenuClosed", Make ("Menu Closed", canvas)),
         ("LevelNumberText", Add<Text> (Make ("Level Number", canvas)).gameObject), ("delayBeforeWinMenu", 1f), ("LevelCleared", cleared),
         ("retriesText", Add<Text> (Make ("Retries", cleared))), ("levelWonText", Add<Text> (Make ("Level Won", cleared))),
         ("stepsText", Add<Text> (Make ("Steps", cleared))), ("nextButtonText", Add<Text> (Make ("Next Button", cleared), ("text", "Next"))),
         ("star1", Make ("Star 1", cleared, false)), ("star2", Make ("Star 2", cleared, false)), ("star3", Make ("Star 3", cleared, false)));

      if (number == 1) {
         List<LevelTutorial> tutorials = new List<LevelTutorial> ();
         // Level 1 gets two tutorials: the first has steps named Step 0 to Step 4 and the second
         // has only Step 0. Each is numbered by the count already made.
         foreach (int stepCount in new[] { 5, 1 }) {
            GameObject tutorial = Make ("Level Tutorial " + (tutorials.Count + 1));
            List<GameObject> steps = new List<GameObject> ();
            for (int i = 0; i < stepCount; i++)
               steps.Add (Make ("Step " + i, tutorial, false));
            tutorials.Add (Add<LevelTutorial> (tutorial, ("steps", steps)));
         }
         Add<Tutorial> (Make ("Tutorial"), ("levelTutorials", tutorials));
      }
      Activate ();
   }

   /// <summary>
   /// A new object of the scene; it stays inactive until Activate, or for good when active is false.
   /// </summary>
   public static GameObject Make (string name, GameObject parent = null, bool active = true) {
      GameObject gameObject = new GameObject (name);
      // Switched off at once so that later AddComponent calls neither wake a behaviour nor fire
      // OnEnable before Add has set its fields.
      gameObject.SetActive (false);
      if (parent != null)
         gameObject.transform.parent = parent.transform;
      if (active)
         loading.Add (gameObject);
      return gameObject;
   }

   public static void Activate () {
      // Each SetActive wakes that object's behaviours at that moment, so an earlier object's Awake
      // runs while later ones are still inactive.
      foreach (GameObject gameObject in loading)
         gameObject.SetActive (true);
      loading.Clear ();
   }

   /// <summary>
   /// Adds a component and sets its fields, public or serialized private ones, by name.
   /// </summary>
   public static T Add<T> (GameObject gameObject, params (string field, object value)[] fields) where T : Component, new() {
      T component = gameObject.AddComponent<T> ();
      // Fields are looked up on T, so private fields declared in a base class are not found. A
      // missing name gives null and SetValue then throws; a value of the wrong type also throws.
      foreach ((string field, object value) in fields)
         typeof (T).GetField (field, anyField).SetValue (component, value);
      return component;
   }

   public static T Get<T> (object target, string field) {
      // Looks the field up on the object's runtime type; a missing field or a wrong T throws.
      return (T) target.GetType ().GetField (field, anyField).GetValue (target);
   }
}
