// Stand-in for the car controller plug-in: the members the police car and its camera use.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
}

public class RCC_Camera : MonoBehaviour
{
    public float TPSDistance = 6;
}
