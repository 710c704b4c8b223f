/*
 * Sets the camera's far clip plane to defaultClipDistance every frame, overriding other changes.
 */
using UnityEngine;

public class ManualCameraClipping : MonoBehaviour
{
    public float defaultClipDistance = 500;

    void Update()
    {
        GetComponent<Camera>().farClipPlane = defaultClipDistance;
    }
}
