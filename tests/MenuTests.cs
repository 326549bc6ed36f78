/*
 * Checks the front end of the game: splash loading, main menu buttons, resuming play, the exit
 * button, bug reports, level select, settings, credits, saved progress and the audio manager.
 * Tests seed saved keys before the splash runs, because the splash reads them into
 * SaveLoadManager's statics. They then check the active build index, mixer values in decibels,
 * saved keys and printed sound and analytics lines. Scenes: 0 splash, 1 main menu, 2 level select,
 * 3 settings, 4 credits, with levels after those.
 */
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// From the splash through the menus, on scenes built as the example builds them.
/// </summary>
public class MenuTests : GameTest {

   [Fact]
   public void SplashLoadsSavedStatePlaysAmbienceAndGoesToTheMenu () {
      SaveGame.Save ("unlockedLevels", 3);
      // Saved order is sfx, music, master, ads; the mixer gets 20·log10 of each, so .5 music reads
      // -6.02 dB and .1 sfx reads -20 dB.
      SaveGame.Save ("settings", new RelativitySettings (.1f, .5f, 1, 3));
      Scenes.Build (0);
      Scenes.Play (1);
      Assert.Equal (3, SaveLoadManager.unlockedLevels);
      // Three unlocked levels mark the first two as completed and leave the third open.
      Assert.Equal (new[] { true, true, false }, SaveLoadManager.levelsCompleted.Take (3));
      Assert.True (Sound ("Cave Ambience").source.isPlaying);
      Scenes.mixer.GetFloat ("musicVol", out float music);
      Scenes.mixer.GetFloat ("sfxVol", out float sfx);
      Assert.Equal (-6.02f, music, 2);
      Assert.Equal (-20, sfx, 2);
      // The splash stays through 115 frames and hands over to the menu by 125.
      Scenes.Play (115);
      Assert.Equal (0, ActiveScene);
      Scenes.Play (10);
      Assert.Equal (1, ActiveScene);
   }

   [Fact]
   public void MenuButtonsLoadTheirScenesWithAClick () {
      StartGame ();
      Assert.Equal ("Start", Scenes.Get<Text> (Find<MainMenuUI> (), "startText").text);
      foreach ((string button, int scene) in new[] { ("OnClickedStart", 5), ("OnClickedSettings", 3), ("OnClickedLevelSelect", 2), ("OnClickedCredits", 4) }) {
         // Reloading the menu before each button keeps each click independent; every click prints
         // one UI Click sound, four in all.
         Load (1);
         Click (Find<MainMenuUI> (), button);
         Assert.Equal (scene, ActiveScene);
      }
      Assert.Equal (4, Count ("Sound: UI Click"));
   }

   [Fact]
   public void MenuResumesTheLastPlayedLevelOnceLevel2IsUnlocked () {
      // Once more than one level is unlocked, Start resumes the last played level: level 3 loads
      // build index 7.
      SaveGame.Save ("unlockedLevels", 4);
      SaveGame.Save ("lastPlayedLevel", 3);
      StartGame ();
      Assert.Equal ("Resume Level 3", Scenes.Get<Text> (Find<MainMenuUI> (), "startText").text);
      Click (Find<MainMenuUI> (), "OnClickedStart");
      Assert.Equal (7, ActiveScene);
   }

   [Fact]
   public void ExitSavesProgressAndQuits () {
      StartGame ();
      SaveLoadManager.unlockedLevels = 6;
      // The first Button found is the exit button; it must save the changed unlockedLevels before
      // stopping the loop.
      Find<Button> ().onClick.Invoke ();
      Assert.False (EngineLoop.running);
      Assert.Equal (6, SaveGame.Load<int> ("unlockedLevels"));
   }

   [Fact]
   public void QuittingInSettingsSavesTheSettings () {
      StartGame ();
      Load (3);
      Find<SettingsUI> ().masterVolumeSlider.value = .25f;
      // Quitting while on settings saves the slider values without pressing Back.
      Application.Quit ();
      Assert.Equal (.25f, SaveGame.Load<RelativitySettings> ("settings").masterVolume);
   }

   [Fact]
   public void TwitterOpensItsAddress () {
      StartGame ();
      Find<MainMenuUI> ().OnClickedTwitter ();
      Assert.Equal (1, Count ("Open URL: https://twitter.com/example_developer"));
   }

   [Fact]
   public void BugReportIsSentThankedAndCleared () {
      StartGame ();
      MainMenuUI menu = Find<MainMenuUI> ();
      GameObject menuPanel = Scenes.Get<GameObject> (menu, "mainMenuPanel"), reportPanel = Scenes.Get<GameObject> (menu, "bugReportPanel");
      GameObject thanks = Scenes.Get<GameObject> (menu, "thankYouNote");
      InputField input = Scenes.Get<Text> (menu, "bugReportText").GetComponentInParent<InputField> ();
      menu.OnClickedReportBug ();
      Assert.True (reportPanel.activeSelf && !menuPanel.activeSelf);

      // The report text comes from the InputField that owns the bugReportText Text, so both are
      // checked as cleared after sending.
      input.text = "Stuck on level 3";
      menu.OnClickedSubmit ();
      Assert.Contains ("Report: Stuck on level 3}", Printed);
      Assert.Equal (1, Count ("Sound: Bug Report"));
      Assert.Equal ("", input.text);
      Assert.Equal ("", Scenes.Get<Text> (menu, "bugReportText").text);
      Assert.True (thanks.activeSelf);
      // The thank-you note stays through 170 frames and is gone by 185.
      Scenes.Play (170);
      Assert.True (thanks.activeSelf);
      Scenes.Play (15);
      Assert.False (thanks.activeSelf);

      menu.OnClickedBackToMenu ();
      Assert.True (menuPanel.activeSelf && !reportPanel.activeSelf);
   }

   [Fact]
   public void BugReportsNeedSevenCharactersAndStopAtTen () {
      StartGame ();
      MainMenuUI menu = Find<MainMenuUI> ();
      InputField input = Scenes.Get<Text> (menu, "bugReportText").GetComponentInParent<InputField> ();
      // A six-character report is refused; of eleven valid ones only ten are sent.
      foreach (string report in new[] { "6 char" }.Concat (Enumerable.Repeat ("7 chars", 11))) {
         input.text = report;
         menu.OnClickedSubmit ();
      }
      Assert.Equal (10, Printed.Split ('\n').Count (line => line.StartsWith ("Analytics: Bug Report")));
      Assert.DoesNotContain ("Report: 6 char", Printed);
   }

   [Fact]
   public void LevelSelectShowsLocksAndStarsAndLoadsLevels () {
      SaveGame.Save ("unlockedLevels", 4);
      // Ratings 3, 2, 1 then zeros padded to forty levels, with four unlocked: buttons 0 to 3 show
      // 3, 2, 1 and 0 stars and are enabled, button 4 is locked.
      SaveGame.Save ("levelRatings", new[] { 3, 2, 1, 0, 0 }.Concat (new int[35]).ToArray ());
      StartGame ();
      Load (2);
      LevelSelectButtonUI[] buttons = Find<LevelSelectUI> ().transform.children.Select (child => child.GetComponent<LevelSelectButtonUI> ()).ToArray ();
      for (int i = 0; i < 5; i++) {
         int stars = new[] { "star1", "star2", "star3" }.Count (star => Scenes.Get<GameObject> (buttons[i], star).activeSelf);
         Assert.Equal (i < 4 ? 3 - i : 0, stars);
         Assert.Equal (i < 4, buttons[i].GetComponent<Button> ().interactable);
      }
      // Button 1 is level 2, which is build index 6.
      buttons[1].GetComponent<Button> ().onClick.Invoke ();
      Scenes.Play (1);
      Assert.Equal (6, ActiveScene);

      Load (2);
      Click (Find<LevelSelectUI> (), "OnClickedBack");
      Assert.Equal (1, ActiveScene);
      // Only one UI Click line is printed, from the Back handler; invoking the level button prints
      // none.
      Assert.Equal (1, Count ("Sound: UI Click"));
   }

   [Fact]
   public void SettingsSlidersSetTheMixerInDecibelsAndBackSavesThem () {
      StartGame ();
      Load (3);
      SettingsUI settings = Find<SettingsUI> ();
      Assert.Equal ("3", settings.adsSliderText.text);
      settings.musicVolumeSlider.value = .5f;
      settings.sfxVolumeSlider.value = .1f;
      settings.masterVolumeSlider.value = .25f;
      // An ads frequency of zero is shown as No Ads; .25 master becomes -12.04 dB.
      settings.adsFrequencySlider.value = 0;
      foreach ((string name, float decibels) in new[] { ("musicVol", -6.02f), ("sfxVol", -20f), ("masterVol", -12.04f) }) {
         Scenes.mixer.GetFloat (name, out float value);
         Assert.Equal (decibels, value, 2);
      }
      Assert.Equal ("No Ads", settings.adsSliderText.text);
      // Releasing the sfx slider plays a sample sound so the new volume is heard.
      settings.OnSfxSliderEndDrag ();
      Assert.Equal (1, Count ("Sound: PlayerMove"));

      settings.OnClickedBack ();
      Scenes.Play (1);
      Assert.Equal (1, ActiveScene);
      RelativitySettings saved = SaveGame.Load<RelativitySettings> ("settings");
      Assert.Equal ((.1f, .5f, .25f, 0), (saved.sfxVolume, saved.musicVolume, saved.masterVolume, saved.adFrequency));
   }

   [Fact]
   public void CreditsShowTheCreditsUntilLevel40IsCompleted () {
      StartGame ();
      Load (4);
      CreditsUI credits = Find<CreditsUI> ();
      Assert.True (credits.creditsText.activeSelf && !credits.endText.activeSelf);
      Assert.Equal (1, Count ("Analytics: Screen Visit Credits {End Credits: False}"));
      Click (credits, "OnClickedBack");
      Assert.Equal (1, ActiveScene);
   }

   [Fact]
   public void ProgressUnlocksSavesAndLoads () {
      StartGame ();
      // Entering level 3 records it as last played and raises unlockedLevels to 3, and saves the
      // last-played value at once.
      Load (ScenesController.nonLevelScenes + 3);
      Assert.Equal ((3, 3), (SaveLoadManager.unlockedLevels, SaveLoadManager.lastPlayedLevel));
      Assert.Equal (3, SaveGame.Load<int> ("lastPlayedLevel"));
      SaveLoadManager.UnlockNextLevel ();
      Assert.Equal ((4, 4), (SaveLoadManager.unlockedLevels, SaveLoadManager.lastPlayedLevel));

      // After reset the values come back from saved keys, not from the statics.
      EngineLoop.Reset ();
      StartGame ();
      Assert.Equal ((4, 4), (SaveLoadManager.unlockedLevels, SaveLoadManager.lastPlayedLevel));
   }

   [Fact]
   public void ResetFlagsIgnoreOrDeleteSavedProgress () {
      SaveGame.Save ("unlockedLevels", 5);
      // With resetUnlockedLevels the saved 5 is ignored and progress starts at level 1.
      Scenes.Splash (resetUnlockedLevels: true);
      Assert.Equal (1, SaveLoadManager.unlockedLevels);

      EngineLoop.Reset ();
      // With resetEverything the saved 5 is still read, but the key no longer exists afterwards.
      Scenes.Splash (resetEverything: true);
      Assert.Equal (5, SaveLoadManager.unlockedLevels);
      Assert.False (SaveGame.Exists ("unlockedLevels"));
   }

   [Fact]
   public void AudioPlaysByNameVariesPitchAndRoutesToMixerGroups () {
      StartGame ();
      AudioManager audio = AudioManager.instance;
      Assert.Same (audio.musicGroup, Sound ("Cave Ambience").source.outputAudioMixerGroup);
      Assert.Same (audio.sfxGroup, Sound ("Star 1").source.outputAudioMixerGroup);
      audio.Play ("Star 1");
      Assert.True (Sound ("Star 1").source.isPlaying);

      string before = Printed;
      // An unknown sound name prints nothing and does not throw.
      audio.Play ("No Such Sound");
      Assert.Equal (before, Printed);

      // PlayVariant with .1 picks a pitch within ±10% of 1; twenty plays must not all match, and a
      // plain Play returns the pitch to 1.
      float[] pitches = Enumerable.Range (0, 20).Select (i => {
         audio.PlayVariant ("Star 2", .1f);
         return Sound ("Star 2").source.pitch;
      }).ToArray ();
      Assert.All (pitches, pitch => Assert.InRange (pitch, .9f, 1.1f));
      Assert.True (pitches.Distinct ().Count () > 1);
      audio.Play ("Star 2");
      Assert.Equal (1, Sound ("Star 2").source.pitch);
   }
}
