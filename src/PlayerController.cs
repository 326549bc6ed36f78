using UnityEngine;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// Hides the player until LevelController.Reset shows it again, and reports the death.
    /// </summary>
    public void Kill(GameObject killer) {
        gameObject.SetActive(false);
        EventsManager.TriggerEvent(EventsManager.OnPlayerDeath);
    }
}
