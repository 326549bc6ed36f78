/*
 * Wraps Unity's console logging behind a compile-time switch. With enableDebug false, every
 * overload here returns without logging anything, errors included.
 */
using UnityEngine;

public class Logger : MonoBehaviour {

   /// <summary>
   /// Turning this on enables all five methods.
   /// </summary>
   const bool enableDebug = false;

   public static void Log (string message) {
      if (enableDebug)
         Debug.Log (message);
   }

   public static void Log (int message) {
      if (enableDebug)
         Debug.Log (message);
   }

   public static void Log (Vector2 message) {
      if (enableDebug)
         Debug.Log (message);
   }

   public static void Log (Direction message) {
      if (enableDebug)
         Debug.Log (message);
   }

   public static void LogError (string message) {
      if (enableDebug)
         Debug.LogError (message);
   }

}
