using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and the game keep their state in statics, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no objects, no touches and an empty save folder, and reads what the game
/// prints.
/// </summary>
public abstract class GameTest : IDisposable {

   readonly TextWriter console = Console.Out;
   readonly StringWriter printed = new StringWriter ();

   protected GameTest () {
      EngineLoop.Reset ();
      Input.touches = new Touch[0];
      Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ());
      Console.SetOut (printed);
   }

   public void Dispose () {
      Console.SetOut (console);
      if (Directory.Exists (Application.persistentDataPath))
         Directory.Delete (Application.persistentDataPath, true);
   }

   protected string Printed => printed.ToString ();

   protected int Count (string line) {
      return Regex.Matches (Printed, "^" + Regex.Escape (line) + "\r?$", RegexOptions.Multiline).Count;
   }

   protected static int ActiveScene => SceneManager.GetActiveScene ().buildIndex;

   // From the splash scene to the main menu.
   protected static void StartGame () {
      Scenes.Build (0);
      for (int i = 0; i < 200 && ActiveScene != 1; i++)
         Scenes.Play (1);
      Scenes.Play (1);
      Assert.Equal (1, ActiveScene);
   }

   // Loads a scene and runs its Start.
   protected static void Load (int buildIndex) {
      SceneManager.LoadScene (buildIndex);
      Scenes.Play (2);
   }

   protected static void Click (MonoBehaviour handlers, string handler) {
      EngineLoop.Send (handlers, handler);
      Scenes.Play (1);
   }

   protected static T Find<T> () where T : UnityEngine.Object {
      return UnityEngine.Object.FindObjectOfType<T> ();
   }

   protected static Sound Sound (string name) {
      return AudioManager.instance.sounds.Find (sound => sound.name == name);
   }

   protected static void AssertNear (Vector3 expected, Vector3 actual) {
      Assert.Equal (expected.x, actual.x, 3);
      Assert.Equal (expected.y, actual.y, 3);
      Assert.Equal (expected.z, actual.z, 3);
   }
}
