/*
 * Sets up one level-select button from the number in its child Text. That number decides whether
 * the button is unlocked, which level a click loads, and how many of the three stars are lit from
 * the saved ratings.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButtonUI : MonoBehaviour {

   [SerializeField] Text txt;
   int levelNumber;

   public bool locked;

   [SerializeField]
   Button button;

   int starRating;

   [SerializeField]
   GameObject star1;

   [SerializeField]
   GameObject star2;

   [SerializeField]
   GameObject star3;

   // Use this for initialization
   void Awake()
   {
      // Overwrites any serialized txt with the first Text found on this object or its children.
      txt = GetComponentInChildren<Text> ();
      button = GetComponent<Button> ();
   }

   void Start () {
      levelNumber = int.Parse (txt.text);

      if (levelNumber <= SaveLoadManager.unlockedLevels)
         locked = false;
      else {
         locked = true;
      }

      button.interactable = !locked;

      button.onClick.AddListener (() => OnClicked (levelNumber));

      // Ratings are stored zero-based by level, so level 1 reads levelRatings[0].
      starRating = SaveLoadManager.levelRatings [levelNumber - 1];

      star1.SetActive (false);
      star2.SetActive (false);
      star3.SetActive (false);

      // Example: a rating of 2 lights star1 and star2, and anything above 2 lights all three.
      if (starRating > 2) {
         star1.SetActive (true);
         star2.SetActive (true);
         star3.SetActive (true);

      } else if (starRating > 1) {
         star1.SetActive (true);
         star2.SetActive (true);
      } else if (starRating > 0) {
         star1.SetActive (true);
      }

   }

   public void OnClicked (int levelNumber) {
      if (levelNumber > 0) {
         ScenesController.GoToLevel (levelNumber);
      } else {
         levelNumber = int.Parse (txt.text);
         ScenesController.GoToLevel (levelNumber);
      }

   }

}
