using UnityEngine;

/// <summary>
/// Eases the camera toward its target's x and y each frame, keeping the camera's own z.
/// </summary>
public class SmoothFollow2D : MonoBehaviour {
    public Transform target;
    private float smoothing = 5f;

    void LateUpdate () {
        Vector3 cameraPosition = transform.position;
        float step = smoothing * Time.deltaTime;
        transform.position = new Vector3(Mathf.Lerp(cameraPosition.x, target.position.x, step), Mathf.Lerp(cameraPosition.y, target.position.y, step), cameraPosition.z);
    }
}
