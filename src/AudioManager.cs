/*
 * Gives every configured Sound its own AudioSource on this persistent object, routed to the music
 * or effects mixer group. It then applies saved volumes to the mixer. After that, other scripts
 * play sounds by name through the static instance.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;
using BayatGames.SaveGameFree;

public class AudioManager : MonoBehaviour {

   public AudioMixer mainMixer;
   public RelativitySettings settings;

   public AudioMixerGroup musicGroup;
   public AudioMixerGroup sfxGroup;

   [Space]
   public List<Sound> sounds = new List<Sound> ();

   public static AudioManager instance;

   private void Awake () {

      DontDestroyOnLoad (gameObject);

      if (instance == null) {
         instance = this;
      } else {
         Destroy (gameObject);
      }

      // Each Sound's source is created only here, so Play and PlayVariant rely on Awake having
      // run.
      foreach (Sound sound in sounds) {

         sound.source = gameObject.AddComponent<AudioSource> ();

         sound.source.clip = sound.clip;

         sound.source.volume = sound.volume;
         sound.source.pitch = sound.pitch;

         sound.source.loop = sound.loop;

         if (sound.type == Sound.soundType.Music)
            sound.source.outputAudioMixerGroup = musicGroup;
         else
            sound.source.outputAudioMixerGroup = sfxGroup;

      }

      // Without a save, the defaults live only in memory and the mixer keeps its own levels.
      if (SaveGame.Exists ("settings"))
         LoadSettings ();
      else
         settings = new RelativitySettings (1, 1, 1, 3);

   }

   private void LoadSettings () {
      // Converts linear volumes to decibels: 1 gives 0 dB, 0.5 gives about -6 dB, and 0 gives
      // negative infinity.
      settings = SaveGame.Load<RelativitySettings> ("settings", new RelativitySettings (1, 1, 1, 3));
      mainMixer.SetFloat ("musicVol", 20f * Mathf.Log10 (settings.musicVolume));
      mainMixer.SetFloat ("sfxVol", 20f * Mathf.Log10 (settings.sfxVolume));
      mainMixer.SetFloat ("masterVol", 20f * Mathf.Log10 (settings.masterVolume));
   }

   private void Start () {
      Play ("Cave Ambience");
   }

   public void Play (string clipName) {

      Sound s = sounds.Find (delegate (Sound sound) {
         return sound.name == clipName;
      });

      if (s == null) {
         Logger.LogError ("Sound of name '" + clipName + "' not found");
         return;
      }

      // Restores the base pitch, because PlayVariant may have left a shifted pitch on the same
      // source.
      s.source.pitch = s.pitch;
      s.source.Play ();
   }

   public void PlayVariant (string clipName, float varyRange) {

      Sound s = sounds.Find (delegate (Sound sound) {
         return sound.name == clipName;
      });

      if (s == null) {
         Logger.LogError ("Sound of name '" + clipName + "' not found");
         return;
      }

      // Example: pitch 1 with varyRange 0.1 plays somewhere between 0.9 and 1.1.
      s.source.pitch = s.pitch + UnityEngine.Random.Range (-varyRange, varyRange);
      s.source.Play ();

   }
}
