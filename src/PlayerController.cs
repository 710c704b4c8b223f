using UnityEngine;

/// <summary>
/// The CharacterController-driven player: x and y are the movement joystick's input, moved by and turned to while not busy.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float speed = 5f;
    public bool isBusy;
    public float x;
    public float y;

    CharacterController controller;

    void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        x = SingletonForScripts<References>.Instance.moveMentJoyStick.position.x;
        y = SingletonForScripts<References>.Instance.moveMentJoyStick.position.y;
        if (!isBusy && controller.enabled)
        {
            Vector3 direction = new Vector3(x, 0, y);
            controller.Move(direction * speed * Time.deltaTime);
            if (direction != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }
        }
    }
}
