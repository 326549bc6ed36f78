/*
 * Drives simple animations on its own transform: an optional spin applied in Update, and scale and
 * position interpolations run as coroutines. The transform is cached in Awake, and Update and the
 * coroutines rely on that. StopRoutines cancels every coroutine on this component at once, both
 * resizes and moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasicAnimator : MonoBehaviour {
    #region Variables
    Transform tf;
    public bool motorRotate;
    /// <summary>
    /// Angle in degrees added around the z axis once per frame.
    /// </summary>
    public float motorRotateSpeed;
	#endregion

	#region Component Management
	void Awake () {
		if (!tf) {
			tf = GetComponent<Transform> ();
		}
	}

    void Update() {
        if(motorRotate) {
            tf.Rotate(Vector3.forward, motorRotateSpeed);
        }
    }
	#endregion
    #region Coroutines
    public void ResizeOverTime(Vector3 size, float timeInSeconds) {
		StartCoroutine (ResizeCoroutine (size, timeInSeconds));
	}

	public void StopRoutines() {
		StopAllCoroutines ();
	}

	public IEnumerator ResizeCoroutine(Vector3 size, float time) {
		
		float t = 0;
		Vector3 originalSize = tf.localScale;
		// Time advances before the interpolation, so the first frame already changes the scale;
		// with a time of 1 and frames of 0.25 the fraction goes 0.25, 0.5, 0.75, 1.
		while (t < time) {
			t += Time.deltaTime;
			tf.localScale = Vector3.Lerp (originalSize, size, t / time);
			yield return null;
		}
		// Sets the size once more so a time of zero still resizes.
		tf.localScale = size;
        yield return null;
	}
    public void TurnOnMotorRotate(float speed)
    {
        motorRotate = true;
        motorRotateSpeed = speed;
    }
    public void TurnOffMotorRotate()
    {
        motorRotate = false;
    }
    public void MoveToVector(Vector3 destination, float timeToDestination, bool inLocalCoords)
    {
         StartCoroutine(MoveToVectorCoroutine(destination, timeToDestination, inLocalCoords)); 
    }
    IEnumerator MoveToVectorCoroutine(Vector3 destination, float time, bool inLocalCoords)
    {
        float t = 0;
        if (inLocalCoords)
        {
            Vector3 startingPosition = tf.localPosition;
            while (t < time)
            {
                // Here the fraction is taken before time advances, so the first frame stays at the
                // start; a time of zero skips the loop and jumps to the destination.
                tf.localPosition = Vector3.Lerp(startingPosition, destination, t / time);
                t += Time.deltaTime;
                yield return null;
            }
            tf.localPosition = destination;
        }
        else
        {
            Vector3 startingPosition = tf.position;
            while (t < time)
            {
                tf.position = Vector3.Lerp(startingPosition, destination, t / time);
                t += Time.deltaTime;
                yield return null;
            }
            tf.position = destination;
        }

        yield return null;
    }
    #endregion
}
