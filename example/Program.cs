// Starts the game as the engine would: the splash scene, then frames of 1/60 s, building each scene
// as it loads. At the main menu it prints the start label and leaves through the Exit button.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Build (0);
while (SceneManager.GetActiveScene ().buildIndex != 1)
   Scenes.Play (1);
Scenes.Play (1);

MainMenuUI menu = Object.FindObjectOfType<MainMenuUI> ();
System.Console.WriteLine ("Start label: " + Scenes.Get<Text> (menu, "startText").text);
Object.FindObjectOfType<Button> ().onClick.Invoke ();
System.Console.WriteLine (EngineLoop.running ? "Still running" : "Quit");
