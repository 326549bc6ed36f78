/*
 * Inspector-editable description of one named clip. AudioManager builds an AudioSource from it at
 * wake and stores that source in source.
 */
using UnityEngine.Audio;
using UnityEngine;

[System.Serializable]
public class Sound {

   public string name;

   public AudioClip clip;

   [Range (0f, 1f)]
   public float volume = 1;

   [Range (.1f, 3f)]
   public float pitch = 1;

   [HideInInspector]
   public AudioSource source;

   public soundType type;
   public enum soundType { SFX, Music };

   public bool loop;
}
