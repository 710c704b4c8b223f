/*
 * Drives a traffic car around a loop of waypoints taken from the children of path, in child order.
 * Update steers toward the current waypoint and advances the index, and FixedUpdate moves the
 * rigidbody forward. Both stop while active is false or health is zero or less. Triggers from the
 * player, enemies or other cars pause the car and its wheel spin until they leave.
 */
using UnityEngine;

public class TrafficAI : MonoBehaviour
{
    public Transform path;
    [HideInInspector]
    public TrafficHealthManager thm;

    GameObject temp;

    System.Collections.Generic.List<Transform> waypoints; //List of all waypoints

    Rigidbody attached_rigidbody;

    public int currentWaypointIndex;

    public float speed;
    public float rotationSmoothing = 1f;
	private RotateBehaviour[] wheelControllers; //refrence of all rotatebehaviour scripts which are attached to forward wheels
	public bool active = true; 
	// Use this for initialization
	void Start()
	{
		attached_rigidbody = GetComponent<Rigidbody>();
        thm = GetComponent<TrafficHealthManager>();

		wheelControllers = transform.GetComponentsInChildren<RotateBehaviour>();

        waypoints = new System.Collections.Generic.List<Transform>();

        for (int i = 0; i < path.childCount; i++)
        {
            waypoints.Add(path.GetChild(i));
        }
    }
	
	// Update is called once per frame
	void Update()
	{
        if (active && thm.health > 0)
        {
            Vector3 wantedDir = waypoints[currentWaypointIndex].position - transform.position;
            Quaternion wantedDirQuat = Quaternion.LookRotation(wantedDir);
            // Lerp by deltaTime times rotationSmoothing turns the car gradually; at 1 and 60 fps,
            // each frame covers about one sixtieth of the remaining angle.
            transform.rotation = Quaternion.Lerp(transform.rotation, wantedDirQuat, Time.deltaTime * rotationSmoothing);

            // A waypoint counts as reached within 1 unit, and after the last one the index wraps
            // to 0, so the route loops.
            if (Vector3.Distance(transform.position, waypoints[currentWaypointIndex].position) < 1f)
                currentWaypointIndex += 1;

            if (currentWaypointIndex >= waypoints.Count)
                currentWaypointIndex = 0;
        }
	}

    private void FixedUpdate()
    {
        if (active && thm.health > 0)
        {
            // The car moves along its current facing, so its path follows the rotation set in
            // Update; speed is in units per second.
            attached_rigidbody.MovePosition(transform.position + transform.forward * speed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider collide)
    {
       
			if (collide.CompareTag("Player") || collide.CompareTag("SuperVillian") || collide.CompareTag("Enemy") || collide.CompareTag("TrafficCar"))
			{
				active = false;
				// The wheels are stopped only while the car is still alive, but active is cleared
				// either way.
				if (thm && thm.health > 0)
				{
					for (int i = 0; i < wheelControllers.Length; i++)
					{
						wheelControllers[i].enabled = false; //setting scripts inactive which turn off the wheels rotation.
					}
				}
			}
        

    }

    private void OnTriggerExit(Collider collide)
	{
         
			if (collide.CompareTag("Player") || collide.CompareTag("Enemy") || collide.CompareTag("SuperVillian") || collide.CompareTag("TrafficCar"))
			{
				active = true;
				if (thm && thm.health > 0)
				{
					for (int i = 0; i < wheelControllers.Length; i++)
					{
						wheelControllers[i].enabled = true; //setting scripts active which turn on the wheels rotation.
					}
				}
			}
        

    }

    public void EnableOrDisableWheelRotation(bool value)
	{
		if (wheelControllers[0])
		{
			for (int i = 0; i < wheelControllers.Length; i++)
			{
				wheelControllers[i].enabled = value;
			}
		}
	}
}
