/*
 * Drives the main menu. It labels the start button as a resume when progress exists and sends each
 * button to its scene with a click sound. It also runs a bug report panel that posts the report as
 * an analytics event and shows a thank-you note for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour {

   AudioManager audioManager;

   [SerializeField]
   GameObject mainMenuPanel;

   [SerializeField]
   GameObject bugReportPanel;

   [SerializeField]
   Text startText;

   [SerializeField]
   Text bugReportText;

   [SerializeField]
   Text emailText;

   [SerializeField]
   GameObject thankYouNote;

   int reportsSubmitted;

   bool resume;

   // Use this for initialization
   void Start()
   {
      audioManager = AudioManager.instance;

      // Any level beyond the first being unlocked counts as progress, so the button resumes
      // lastPlayedLevel.
      if (SaveLoadManager.unlockedLevels > 1)
      {
         startText.text = "Resume Level " + SaveLoadManager.lastPlayedLevel;
         resume = true;
      }
      else
      {
         startText.text = "Start";
         resume = false;
      }
   }

    public void OnClickedStart() {
        if (resume)
        {
            ScenesController.GoToLevel(SaveLoadManager.lastPlayedLevel);
        }
        else
            ScenesController.GoTo(ScenesController.Destination.FirstLevel);

        // The click still plays after the load call because AudioManager's object is kept across
        // scene loads.
        PlayClick();
    }

    public void OnClickedSettings() {

        PlayClick();
        ScenesController.GoTo(ScenesController.Destination.Settings);
    }

    public void OnClickedExit() { ScenesController.ExitGame(); }

    public void OnClickedLevelSelect() {

        PlayClick();
        ScenesController.GoTo(ScenesController.Destination.LevelSelect);
    }

   public void PlayClick () {
      audioManager.Play ("UI Click");
   }

   public void OnClickedBackToMenu () {

      bugReportPanel.SetActive (false);
      mainMenuPanel.SetActive (true);

      PlayClick ();
   }

   public void OnClickedCredits () {

      PlayClick ();
      ScenesController.GoTo (ScenesController.Destination.Credits);
   }

   public void OnClickedTwitter () {

      Application.OpenURL ("https://twitter.com/example_developer");

      PlayClick ();
   }

   public void OnClickedReportBug () {

      bugReportPanel.SetActive (true);
      mainMenuPanel.SetActive (false);

      PlayClick ();

   }

   public void OnClickedSubmit () {

      PlayClick ();

      // A report is sent only if it is longer than six characters and this menu instance has sent
      // fewer than ten. The thank-you note and sound follow either way, so a five-letter report is
      // dropped without notice.
      if (bugReportText.text.Length > 6 && reportsSubmitted < 10) {
         Analytics.CustomEvent("Bug Report", new Dictionary<string, object>()
         {

            {"OS", Application.platform},
            {"Email", emailText.text},
            {"Device Name", SystemInfo.deviceName},
            {"Device Model", SystemInfo.deviceModel},
            {"Report", bugReportText.text}
         });
         reportsSubmitted++;
      }

      thankYouNote.SetActive (true);
      audioManager.Play ("Bug Report");

      // bugReportText is the text child of the input field, so clearing the parent InputField
      // empties what the player typed.
      bugReportText.GetComponentInParent<InputField> ().text = string.Empty;

      StartCoroutine (RemoveThankYouNote ());
   }

   /// <summary>
   /// Hides the note three seconds after submit.
   /// </summary>
   public IEnumerator RemoveThankYouNote () {

      yield return new WaitForSeconds (3);
      thankYouNote.SetActive (false);

      yield return null;

   }

}
