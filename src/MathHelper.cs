/*
 * Static helpers for grid movement: converting between Direction values and unit vectors, a sign
 * that returns zero for zero, and rounding vectors to the nearest multiple of a step on each axis.
 */
using UnityEngine;

public static class MathHelper {

    /// <summary>
    /// Unlike Mathf.Sign, which gives 1 for 0, this returns 0 for 0.
    /// </summary>
    public static float Sign (float number) {
        if (number == 0)
            return 0;

        if (number > 0)
            return 1;

        return -1;
    }

    public static Vector2 DirectionToVector (Direction direction) {
        // Any Direction not listed below returns the zero vector.
        Vector2 vector = Vector2.zero;

        switch (direction) {

            case Direction.East:
                vector = new Vector2 (1, 0);
                break;

            case Direction.West:
                vector = new Vector2 (-1, 0);
                break;

            case Direction.North:
                vector = new Vector2 (0, 1);
                break;

            case Direction.South:
                vector = new Vector2 (0, -1);
                break;

        }

        return vector;

    }

   public static Direction VectorToDirection (Vector2 vector) {

      Direction dir = Direction.East;

      // After normalizing, only axis-aligned input matches. For example, (0, 5) becomes North,
      // while a diagonal such as (1, 1) or a zero vector falls through to the East default.
      vector.Normalize ();

      if (vector == Vector2.up) {
         dir = Direction.North;
      } else if (vector == Vector2.down) {
         dir = Direction.South;

      } else if (vector == Vector2.left) {
         dir = Direction.West;

      } else if (vector == Vector2.right) {
         dir = Direction.East;

      }

      return dir;

   }

   public static Vector3 RoundVector (Vector3 values, float nearestMultiple) 
   {
      // Example: x = 1.3 with multiple 0.5 gives Round(2.6) = 3, so the result is 1.5. Mathf.Round
      // sends exact halves to the even integer.
      return new Vector3 (Mathf.Round (values.x / nearestMultiple) * nearestMultiple, Mathf.Round (values.y / nearestMultiple) * nearestMultiple, Mathf.Round (values.z / nearestMultiple) * nearestMultiple);
   }

   public static Vector3 RoundVector (Vector3 values, Vector3 nearestMultiple) {
      return new Vector3 (Mathf.Round (values.x / nearestMultiple.x) * nearestMultiple.x, Mathf.Round (values.y / nearestMultiple.y) * nearestMultiple.y, Mathf.Round (values.z / nearestMultiple.z) * nearestMultiple.z);
   }


   /// <summary>
   /// Returns a Vector3 built from a Vector2, so z is always 0.
   /// </summary>
   public static Vector3 RoundVector (Vector2 values, float nearestMultiple) 
   {
      return new Vector2 (Mathf.Round (values.x / nearestMultiple) * nearestMultiple, Mathf.Round (values.y / nearestMultiple) * nearestMultiple);
   }

   public static Vector2 RoundVector (Vector2 values, Vector2 nearestMultiple) {
      return new Vector2 (Mathf.Round (values.x / nearestMultiple.x) * nearestMultiple.x, Mathf.Round (values.y / nearestMultiple.y) * nearestMultiple.y);
   }

}
