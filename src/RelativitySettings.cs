/*
 * Serializable volume and ad-frequency settings that AudioManager loads under the settings key.
 */
using BayatGames.SaveGameFree;
using System;
using UnityEngine;
using UnityEngine.Audio;
[Serializable]
public class RelativitySettings {

   /// <summary>
   /// Volumes are linear gains that AudioManager turns into decibels.
   /// </summary>
   public float sfxVolume = 1;
   public float musicVolume = 1;
   public float masterVolume = 1;

   public int adFrequency = 3;

   public RelativitySettings(float sfxVol, float musicVol, float masterVol, int adFreq)
   {
      this.sfxVolume = sfxVol;
      this.musicVolume = musicVol;
      this.masterVolume = masterVol;

      this.adFrequency = adFreq;
   }
}
