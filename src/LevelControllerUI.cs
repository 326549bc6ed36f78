/*
 * Holds inspector references to level UI objects and has no behaviour of its own.
 */
using UnityEngine;

public class LevelControllerUI : MonoBehaviour {

    LevelController levelController;
    public GameObject levelStartButton;
    public GameObject levelButtonsParent;

    public GameObject insideLevelOnly;
    public GameObject outsideLevelOnly;

}
