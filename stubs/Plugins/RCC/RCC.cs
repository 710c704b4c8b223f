// Stand-in for the car controller plug-in: while canControl is set, the car drives forward and back
// and turns from the throttle and steering input (-1 to 1) that the host sets; the camera follows the
// car at TPSDistance behind.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public static float throttleInput;
    public static float steerInput;

    public bool canControl = true;
    const float maxSpeed = 15;
    const float acceleration = 10;
    const float turnSpeed = 90;

    float speed;
    Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (!canControl)
        {
            speed = 0;
            return;
        }
        float step = acceleration * Time.deltaTime;
        speed += Mathf.Clamp(throttleInput * maxSpeed - speed, -step, step);
        // Like a car, it turns only while it rolls, and the other way when it backs up.
        transform.Rotate(new Vector3(0, steerInput * turnSpeed * speed / maxSpeed * Time.deltaTime, 0));
        rb.velocity = transform.forward * speed + new Vector3(0, rb.velocity.y, 0);
    }
}

public class RCC_Camera : MonoBehaviour
{
    public float TPSDistance = 6;
    const float height = 2;

    // Behind the car while it is driven; otherwise at TPSDistance on the side where the camera is.
    void LateUpdate()
    {
        RCC_CarControllerV3 car = FindObjectOfType<RCC_CarControllerV3>();
        if (!car)
        {
            return;
        }
        Vector3 back = car.canControl ? -car.transform.forward : transform.position - car.transform.position;
        back.y = 0;
        transform.position = car.transform.position + back.normalized * TPSDistance + new Vector3(0, height, 0);
        transform.LookAt(car.transform.position + Vector3.up);
    }
}
