/*
 * Moves this camera to a target position and orthographic size. In the editor it jumps there at
 * once; at run time it glides over travelTime seconds through a coroutine that holds inMotion true
 * while it runs.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class CameraController : MonoBehaviour {

    public float travelTime;
    public bool inMotion;

    public float size;

    Camera cam;

    /// <summary>
    /// Assigning a camera here in the inspector snaps this camera to it on the next Update, and
    /// then the field is cleared.
    /// </summary>
    [SerializeField]
    GameObject goToCam;


    private void Awake()
    {
        cam = GetComponent<Camera>();
    }

    private void Update()
    {
        if (goToCam != null)
        {
            if (goToCam.GetComponent<Camera>() != null)
            {
                EditorMove(goToCam.GetComponent<Camera>());
            }
            goToCam = null;
        }
    }

    public void EditorMove(Camera camera)
    {
        transform.position = camera.transform.position;
        cam.orthographicSize = camera.orthographicSize;
    }

    public void MoveTo(Vector3 destination, float cameraSize)
    {
        StartCoroutine(MoveToPosition(destination, cameraSize));
    }

    public void MoveTo(Camera camera)
    {
        StartCoroutine(MoveToPosition(camera.transform.position, camera.orthographicSize));
    }

    IEnumerator MoveToPosition(Vector3 destination, float camSize)
    {
        inMotion = true;

        float t = 0;
        Vector3 startPosition = transform.position;

        float startSize = cam.orthographicSize;

        while (t < travelTime)
        {
            t += Time.deltaTime;
            // Lerp clamps its fraction. With travelTime 0.5 and 0.2 s frames the steps are 0.4,
            // 0.8, then 1.2 clamped to 1, so the camera lands exactly on the target.
            transform.position = Vector3.Lerp(startPosition, destination, t / travelTime);
            cam.orthographicSize = Mathf.Lerp(startSize, camSize, t / travelTime);
            yield return null;
        }

        inMotion = false;
        yield return true;
    }
}
