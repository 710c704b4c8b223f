// Stand-in for the Easy Mobile UI joystick: the stick's position, -1 to 1 on each axis.
using UnityEngine;

namespace EasyMobile
{
    public class EasyMobileJoystick : MonoBehaviour
    {
        public Vector2 position;

        public void ResetJoyStick()
        {
            position = Vector2.zero;
        }
    }
}
