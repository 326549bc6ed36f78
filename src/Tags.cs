using System;

/// <summary>
/// Serializable so the collision tag shows in the Inspector; Gate kills what is tagged Player.
/// </summary>
[Serializable]
public class Tags {

   public enum CollisionTag { None, Player }

   public CollisionTag collision;
}
