/*
 * Tests the reusable level parts on small scenes built in code: camera movement, the basic
 * animator, activation by lifecycle event, tiled backgrounds, MathHelper and the event hub. Each
 * test makes objects with Scenes.Make, adds components with field values through Scenes.Add, calls
 * Scenes.Activate to run their lifecycle, then steps frames with Scenes.Play and checks transforms
 * and values.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The parts that levels are made of, run through the stand-in's frames.
/// </summary>
public class PartsTests : GameTest {

   [Fact]
   public void CameraSnapsOnceToGoToCamThenMovesOverTravelTime () {
      GameObject target = Scenes.Make ("Target");
      target.transform.position = new Vector3 (4, 2, -10);
      Scenes.Add<Camera> (target, ("orthographicSize", 8f));
      GameObject cameraObject = Scenes.Make ("Camera");
      Camera camera = Scenes.Add<Camera> (cameraObject);
      CameraController controller = Scenes.Add<CameraController> (cameraObject, ("travelTime", 1f), ("goToCam", target));
      Scenes.Activate ();

      // On its first frame the camera copies goToCam's position and orthographic size; moving the
      // target later has no effect.
      Scenes.Play (1);
      AssertNear (new Vector3 (4, 2, -10), cameraObject.transform.position);
      Assert.Equal (8, camera.orthographicSize);
      target.transform.position = Vector3.zero;
      Scenes.Play (1);
      AssertNear (new Vector3 (4, 2, -10), cameraObject.transform.position);

      // Halfway through a one-second move both position and size sit midway: x 9 between 4 and 14,
      // size 13 between 8 and 18.
      controller.MoveTo (new Vector3 (14, 2, -10), 18);
      Scenes.Play (29);
      AssertNear (new Vector3 (9, 2, -10), cameraObject.transform.position);
      Assert.Equal (13, camera.orthographicSize, 3);
      Assert.True (controller.inMotion);
      Scenes.Play (33);
      AssertNear (new Vector3 (14, 2, -10), cameraObject.transform.position);
      Assert.Equal (18, camera.orthographicSize, 3);
      Assert.False (controller.inMotion);
   }

   [Fact]
   public void AnimatorRotatesResizesMovesAndStops () {
      GameObject parent = Scenes.Make ("Parent");
      parent.transform.position = new Vector3 (10, 0, 0);
      GameObject box = Scenes.Make ("Box", parent);
      BasicAnimator animator = Scenes.Add<BasicAnimator> (box, ("motorRotate", true), ("motorRotateSpeed", 5f));
      Scenes.Activate ();

      // The motor turns 5 degrees each frame, so three frames give 15.
      Scenes.Play (3);
      Assert.Equal (15, box.transform.eulerAngles.z);
      animator.TurnOffMotorRotate ();

      // Resizing from 1 to 3 over .5 seconds reaches 2 at 14 frames and 3 by 34; a zero duration
      // jumps straight to the target.
      animator.ResizeOverTime (new Vector3 (3, 3, 1), .5f);
      Scenes.Play (14);
      AssertNear (new Vector3 (2, 2, 1), box.transform.localScale);
      Scenes.Play (20);
      AssertNear (new Vector3 (3, 3, 1), box.transform.localScale);
      animator.ResizeOverTime (new Vector3 (2, 2, 1), 0);
      Scenes.Play (2);
      AssertNear (new Vector3 (2, 2, 1), box.transform.localScale);

      // With the flag true the target is local, so the box ends at world (10, 5, 0) under a parent
      // at x 10; with false the target is world, giving local (-10, 5, 0).
      animator.MoveToVector (new Vector3 (0, 5, 0), .5f, true);
      Scenes.Play (40);
      AssertNear (new Vector3 (10, 5, 0), box.transform.position);
      animator.MoveToVector (new Vector3 (0, 5, 0), .5f, false);
      Scenes.Play (40);
      AssertNear (new Vector3 (-10, 5, 0), box.transform.localPosition);

      animator.MoveToVector (new Vector3 (0, -5, 0), .5f, false);
      Scenes.Play (15);
      // Stopping routines freezes the move midway; the rotation stays 15 because the motor was
      // already off.
      animator.StopRoutines ();
      Vector3 stopped = box.transform.position;
      Scenes.Play (30);
      AssertNear (stopped, box.transform.position);
      Assert.Equal (15, box.transform.eulerAngles.z);
   }

   static GameObject WithDeactivateOnEvent (DeactivateOnEvent.onEvent deactivateOn, DeactivateOnEvent.onEvent activateOn) {
      GameObject gameObject = Scenes.Make (deactivateOn + " " + activateOn);
      Scenes.Add<DeactivateOnEvent> (gameObject, ("deactivateOn", deactivateOn), ("activateOn", activateOn));
      Scenes.Activate ();
      return gameObject;
   }

   [Fact]
   public void DeactivateOnEventActsAtItsEvent () {
      // Deactivate on Awake hides the object, but also activating on Awake leaves it shown;
      // OnEnable hides it at once, while Start waits for the first frame.
      GameObject atAwake = WithDeactivateOnEvent (DeactivateOnEvent.onEvent.Awake, DeactivateOnEvent.onEvent.Never);
      GameObject shownAgain = WithDeactivateOnEvent (DeactivateOnEvent.onEvent.Awake, DeactivateOnEvent.onEvent.Awake);
      GameObject atEnable = WithDeactivateOnEvent (DeactivateOnEvent.onEvent.OnEnable, DeactivateOnEvent.onEvent.Never);
      GameObject atStart = WithDeactivateOnEvent (DeactivateOnEvent.onEvent.Start, DeactivateOnEvent.onEvent.Never);
      Assert.False (atAwake.activeSelf);
      Assert.True (shownAgain.activeSelf);
      Assert.False (atEnable.activeSelf);
      Assert.True (atStart.activeSelf);
      Scenes.Play (1);
      Assert.False (atStart.activeSelf);
   }

   [Fact]
   public void TileBackgroundRepeatsOncePer32Units () {
      GameObject parent = Scenes.Make ("Parent");
      parent.transform.localScale = new Vector3 (2, 1, 1);
      Material material = new Material ();
      Scenes.Add<TileBackground> (Scenes.Make ("Background", parent), ("material", material));
      Scenes.Activate ();
      Scenes.Play (1);
      // The parent scale is divided by 32: 2×1 gives 1/16 by 1/32, and 64×32 gives 2 by 1.
      Assert.Equal (new Vector2 (1f / 16, 1f / 32), material.mainTextureScale);
      parent.transform.localScale = new Vector3 (64, 32, 1);
      Scenes.Play (1);
      Assert.Equal (new Vector2 (2, 1), material.mainTextureScale);
   }

   [Fact]
   public void MathHelperSignsDirectionsAndRounds () {
      // Sign returns 0 for zero, and converting a direction to a vector and back gives the same
      // direction.
      Assert.Equal (new[] { -1f, 0, 1 }, new[] { -3f, 0, .2f }.Select (MathHelper.Sign));
      foreach (Direction direction in new[] { Direction.North, Direction.East, Direction.South, Direction.West })
         Assert.Equal (direction, MathHelper.VectorToDirection (MathHelper.DirectionToVector (direction)));
      Assert.Equal (Direction.South, MathHelper.VectorToDirection (new Vector2 (0, -2)));
      Assert.Equal (Direction.East, MathHelper.VectorToDirection (new Vector2 (-1, 1)));
      Assert.Equal (Direction.East, MathHelper.VectorToDirection (Vector2.zero));

      // Each axis rounds to the nearest multiple of its step, with halves going to the even
      // multiple: 7.3/2 = 3.65 → 8, 5/2 = 2.5 → 4, -1.2/2 = -.6 → -2.
      AssertNear (new Vector3 (8, 4, -2), MathHelper.RoundVector (new Vector3 (7.3f, 5, -1.2f), 2));
      // Per-axis steps: 7.3/2 → 8, 6/5 = 1.2 → 5, 1.2/.5 = 2.4 → 1.
      AssertNear (new Vector3 (8, 5, 1), MathHelper.RoundVector (new Vector3 (7.3f, 6, 1.2f), new Vector3 (2, 5, .5f)));
      AssertNear (new Vector3 (3, 2, 0), MathHelper.RoundVector (new Vector2 (3.4f, 1.6f), 1));
      // 7/2 = 3.5 rounds to the even 4, giving 8; 7/3 ≈ 2.33 gives 6.
      Assert.Equal (new Vector2 (8, 6), MathHelper.RoundVector (new Vector2 (7, 7), new Vector2 (2, 3)));
   }

   [Fact]
   public void EveryEventSubscribesTriggersAndUnsubscribes () {
      Scenes.Add<EventsManager> (Scenes.Make ("EventsManager"));
      Scenes.Activate ();
      // Every public static field is cast to UnityEvent, so each event listed there must be one;
      // each must call a listener once and not again after Unsubscribe.
      foreach (FieldInfo field in typeof (EventsManager).GetFields (BindingFlags.Public | BindingFlags.Static)) {
         UnityEvent uEvent = (UnityEvent) field.GetValue (null);
         int calls = 0;
         UnityAction count = () => calls++;
         EventsManager.Subscribe (uEvent, count);
         EventsManager.TriggerEvent (uEvent);
         EventsManager.Unsubscribe (uEvent, count);
         EventsManager.TriggerEvent (uEvent);
         Assert.True (calls == 1, field.Name);
      }
   }
}
