/*
 * Provides game-wide events as static UnityEvents that any script can subscribe to, raise or leave
 * through thin static wrappers.
 */
using UnityEngine.Events;
using UnityEngine;

public class EventsManager : MonoBehaviour {

   public static UnityEvent OnLevelExit;
   public static UnityEvent OnLevelEnter;
   public static UnityEvent OnExitToLevelSelect;

   public static UnityEvent OnLevelRestart;
   public static UnityEvent OnPlayerDeath;
   public static UnityEvent OnPlayerDelivery;
   public static UnityEvent OnSkinChanged;

   public static UnityEvent OnRightSwipe;
   public static UnityEvent OnLeftSwipe;

   public static UnityEvent OnLevelWon;


   /// <summary>
   /// Every event is created anew here. The fields stay null until an EventsManager wakes, and any
   /// later Awake replaces them, dropping all existing listeners.
   /// </summary>
   private void Awake () {
      OnLevelEnter = new UnityEvent ();
      OnLevelExit = new UnityEvent ();
      OnExitToLevelSelect = new UnityEvent ();
      OnLevelRestart = new UnityEvent ();
      OnPlayerDeath = new UnityEvent ();
      OnPlayerDelivery = new UnityEvent ();
      OnSkinChanged = new UnityEvent ();
      OnRightSwipe = new UnityEvent ();
      OnLeftSwipe = new UnityEvent ();
      OnLevelWon = new UnityEvent ();
   }

   public static void Subscribe (UnityEvent uEvent, UnityAction function) {
      uEvent.AddListener (function);
   }

   /// <summary>
   /// Runs the listeners synchronously, inside the caller's call.
   /// </summary>
   public static void TriggerEvent (UnityEvent uEvent) {
      uEvent.Invoke ();
   }

   public static void Unsubscribe (UnityEvent uEvent, UnityAction function) {
      uEvent.RemoveListener (function);

   }

}
