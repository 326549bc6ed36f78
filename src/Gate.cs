/*
 * Toggles a gate between open and closed by having a BasicAnimator resize it and by switching its
 * blocking collider. Awake records the starting state and Start applies it through Open or Close,
 * so basicAnimator must already be assigned in the inspector. Trigger flips the state, and Reset
 * flips it only when it differs from the start. Trigger callbacks remember the overlapping object
 * so that closing on a player kills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gate : MonoBehaviour {
    #region Variables
    public bool open;
    [Tooltip("Weather or not the gate was open at the start of the level")]
    bool originalState;

    public float timeToOpen;

    [Tooltip("Weather the gate is up to date to its current state after all the delays and animations")]
    public bool updated = true;

    [SerializeField]
    Vector3 openSize;
    [SerializeField]
    Vector3 closedSize;

    [SerializeField]
    SpriteRenderer spriteRenderer;
    [SerializeField]
    BoxCollider2D collision;
    [Space]
    [Header("Componenets")]
    public List <Lever> levers = new List<Lever>();
    [SerializeField]
    BasicAnimator basicAnimator;
    Transform tf;
    GameObject obstructor;
    #endregion

    #region Component Management
    
    /// <summary>
    /// Runs in the editor when values change, previewing the open flag by scaling the sprite's
    /// object with fixed values rather than openSize or closedSize.
    /// </summary>
    void OnValidate() {
        if(open) {
            spriteRenderer.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        }
        else
        {
            spriteRenderer.gameObject.transform.localScale = new Vector3(3,3,1);
        }
    }
    void Awake () {
        originalState = open;
        tf = GetComponent<Transform>();
        if(!spriteRenderer) {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if(!collision) {
            collision = GetComponent<BoxCollider2D>();
        }
	}

    void Start() {
        if(open) {
            Open();
        }
        else {
            Close();
        }
    }
    #endregion

    #region Class Functions
    /// <summary>
    /// Stopping routines first keeps an unfinished close resize from competing with this one, and
    /// also cancels any move running on the same animator.
    /// </summary>
    void Open() {
        basicAnimator.StopRoutines();
        basicAnimator.ResizeOverTime(openSize, timeToOpen);
        collision.enabled = false;
        open = true;
        updated = true;
    }

    void Close() {
        basicAnimator.StopRoutines();
        basicAnimator.ResizeOverTime(closedSize, timeToOpen);
        open = false;
        collision.enabled = true;
        updated = true;
        // obstructor is the object that last reported a trigger stay, so a player inside the gate
        // when it closes is killed with the gate as the cause.
        if(obstructor && obstructor.GetComponent<TagsController>().tags.collision == Tags.CollisionTag.Player) {
            obstructor.GetComponent<PlayerController>().Kill(gameObject);
        }
    }

    public void Trigger() {
        if(open) {
            Close();
        }
        else {
            Open();
        }
    }
    public void AddLever(Lever lever)
    {
        levers.Add(lever);
    }
    #endregion

    #region Component Functions
    public void OnTriggerStay2D(Collider2D other) {
        obstructor = other.gameObject;
    }

    private void OnTriggerExit2D(Collider2D other) {
        obstructor = null;
    }

    /// <summary>
    /// Returns the gate to the state it had at the start of the level
    /// </summary>
    public void Reset() {
        if(open != originalState) {
            Trigger();
        }
    }
    #endregion
}
