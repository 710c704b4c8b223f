/*
 * Spins at degreesPerSecond scaled by frame time; by default, one X turn per second.
 */
using UnityEngine;

public class RotateBehaviour : MonoBehaviour
{
    public Vector3 degreesPerSecond = new Vector3(360, 0, 0);

    void Update()
    {
        transform.Rotate(degreesPerSecond * Time.deltaTime);
    }
}
