/*
 * Turns the first touch into virtual joystick input. Once the finger travels past a small
 * screen-relative threshold from where it landed, the dominant direction sets the Horizontal or
 * Vertical cross-platform axis to full, and lifting the finger zeroes both. It also tells the
 * tutorial when a move starts and when one lasts over half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class SwipeInput : MonoBehaviour {

   public static float horSwipe, verSwipe;

   Vector3 fp;
   Vector3 lp;
   float dragDistance;

   bool isDragging;
   float dragTime;

   bool reportToTutorial;
   bool isTouching;

   private void Awake () {
      DontDestroyOnLoad (gameObject);
   }

   void Start () {
      // Integer arithmetic truncates: a 1080-pixel-tall screen gives 2160 / 100 = 21 pixels.
      dragDistance = Screen.height * 2 / 100;

      reportToTutorial = true;
   }

   void Update () {

      if (isDragging) {
         dragTime += Time.deltaTime;

         // The first report from this path clears reportToTutorial, and nothing here sets it back.
         if (dragTime > .5f) {
            if (Tutorial.instance && reportToTutorial) {
               Tutorial.PlayerLongMove.Invoke ();
               reportToTutorial = false;
            }

         }
      }

      // Only the first touch is read, and it swipes only from its own Began; other fingers are ignored.
      if (Input.touchCount > 0) { // user is touching the screen
         Touch touch = Input.GetTouch (0); // get the first touch
         if (touch.phase == TouchPhase.Began) //check for the first touch
         {
            fp = touch.position;
            lp = touch.position;
            isTouching = true;

         } else if (isTouching && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)) // update the last position based on where they moved
         {

            // Displacement is measured from the touch's start point, not the previous frame, so
            // the direction reflects the whole gesture so far.
            lp = touch.position;

            //check if the finger is moving
            if (Mathf.Abs (lp.x - fp.x) > dragDistance || Mathf.Abs (lp.y - fp.y) > dragDistance) {

               isDragging = true;
               if (Tutorial.instance) 
               {
                  // This fires on every frame the finger is past the threshold, not once per
                  // swipe.
                  Tutorial.PlayerMove.Invoke ();
               }

               // Example: a touch that starts at (100, 100) and is now at (140, 110), with a
               // 21-pixel threshold, has moved 40 across and 10 up, so Horizontal goes positive.
               if (Mathf.Abs (lp.x - fp.x) > Mathf.Abs (lp.y - fp.y)) //check if it a horizontal swipe
               {
                  if (lp.x > fp.x) {
                     Logger.Log ("Right Swipe");
                     CrossPlatformInputManager.SetAxisPositive ("Horizontal");
                  } else {
                     Logger.Log ("Left Swipe");
                     CrossPlatformInputManager.SetAxisNegative ("Horizontal");
                  }
               } else {
                  if (lp.y > fp.y) {
                     Logger.Log ("Up Swipe");
                     CrossPlatformInputManager.SetAxisPositive ("Vertical");
                  } else {
                     Logger.Log ("Down Swipe");
                     CrossPlatformInputManager.SetAxisNegative ("Vertical");
                  }

               }
            } else {
               Logger.Log ("Tap");
            }

         } else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
            // Axes are zeroed only here, so an axis once set stays held for the rest of the touch.
            CleanAllAxis ();

            if (dragTime > 0.5 && Tutorial.instance && reportToTutorial)
            {
               Tutorial.PlayerLongMove.Invoke ();
            }

            dragTime = 0f;

            isDragging = false;
            isTouching = false;
            Logger.Log ("Cleaned All Axis");

         }
      }
   }
   void CleanAllAxis () {
      CrossPlatformInputManager.SetAxisZero ("Vertical");
      CrossPlatformInputManager.SetAxisZero ("Horizontal");

   }

}
