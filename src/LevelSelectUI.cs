/*
 * Returns from level select to the main menu with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectUI : MonoBehaviour {

    public void OnClickedBack() {
        ScenesController.GoTo(ScenesController.Destination.MainMenu);
       AudioManager.instance.Play ("UI Click");
    }
}
