/*
 * Shows the end-game text instead of the regular credits once the last level is completed, and
 * reports to analytics which version was seen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class CreditsUI : MonoBehaviour {

   public GameObject creditsText;
   public GameObject endText;
   public void OnClickedBack () {
      ScenesController.GoTo (ScenesController.Destination.MainMenu);
      AudioManager.instance.Play ("UI Click");
   }

   // Use this for initialization
   void Start () {
      // Index 39 is level 40, the last of the NUMBER_OF_LEVELS levels.
      if (SaveLoadManager.levelsCompleted[39]) {
         AnalyticsEvent.ScreenVisit (ScreenName.Credits, new Dictionary<string, object> { { "End Credits", true } });
         endText.SetActive (true);
         creditsText.SetActive (false);

      } else {
         AnalyticsEvent.ScreenVisit (ScreenName.Credits, new Dictionary<string, object> { { "End Credits", false } });
         endText.SetActive (false);
         creditsText.SetActive (true);

      }
   }

}
