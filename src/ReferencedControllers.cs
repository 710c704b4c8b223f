using UnityEngine;

// Field types of References that no script uses a member of.
public class RoboAttackController : MonoBehaviour
{
}

public class DinoAttackController : MonoBehaviour
{
}

public class PlayerAttackController : MonoBehaviour
{
}

public class HealthController : MonoBehaviour
{
}

public class SmoothFollowNew : MonoBehaviour
{
}
