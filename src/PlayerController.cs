using UnityEngine;

/// <summary>
/// The CharacterController-driven player: x and y are the movement joystick's input, moved by while not busy.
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
            controller.Move(new Vector3(x, 0, y) * speed * Time.deltaTime);
        }
    }
}
