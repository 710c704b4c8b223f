/*
 * Drives a vehicle that can turn into a robot, and the same car's wreck sequence. Pressing
 * "TransToRobo" calls TransformToRobo, which freezes the car, swaps in the animated model and
 * starts the camera orbit in FixedUpdate. CarToRobo then moves the player and the second camera to
 * the car's pose, undoes the freeze and disables this object. Death freezes the car the same way
 * but blackens it and orbits more slowly. Collisions hand damage to whatever they hit, chosen by
 * its tag.
 */
using UnityEngine;
using Exploder;
using UnityStandardAssets.CrossPlatformInput;

public class BackToRobo : MonoBehaviour {

    public GameObject mainChar;
    public GameObject transChar;
    public GameObject deathExplosion;
    public MeshRenderer carMesh;
    public Material blackMat;

    /// <summary>
    /// Degrees turned per fixed step and negative for the orbit's direction; at 50 fixed steps a
    /// second, -2.5 is 125 degrees a second.
    /// </summary>
    float camRotateAroundSpeed = -2.5f;

    /// <summary>
    /// Set by TransformToRobo and Death and cleared only in CarToRobo, so the button is ignored
    /// until the swap back finishes.
    /// </summary>
    bool isBusy;

    bool rotateCam;

    /// <summary>
    /// Assigned only in TransformToRobo and Death, so one of them must run before FixedUpdate
    /// orbits or CarToRobo uses it.
    /// </summary>
    Transform carCam;
    Rigidbody rb;
    ExploderObject exploder;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        exploder = SingletonForScripts<References>.Instance.exploder.GetComponent<ExploderObject>();
    }

    private void OnEnable()
    {
        // Runs on every enable, so the siren loop restarts each time the car is switched back on,
        // except once the level has ended.
        if (UserPrefs.isSound && !SingletonForScripts<References>.Instance.isLevelEnded) SingeltonBase<SoundManager>.Instance.PlayPoliceRoboLoopedSound(GameManager.SoundState.SIEREN);
    }

    
    // Update is called once per frame
    void Update () {

        if (CrossPlatformInputManager.GetButtonDown("TransToRobo") && !isBusy)
        {
            TransformToRobo();
        }
    }

    void FixedUpdate()
    {
        // Orbits around the car's current position about world up, so the camera circles even if
        // the car still slides.
        if (rotateCam) carCam.transform.RotateAround(transform.position, Vector3.up, camRotateAroundSpeed);
    }

    public void TransformToRobo()
    {
        isBusy = true;

        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.StopPoliceRoboLoopedSound();
        }

        SingeltonBase<SoundManager>.Instance.CarEngineLoopStop();

        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUILDINGCRASH);

        SingletonForScripts<References>.Instance.HideCarControlles();
        // Drag of 500 all but stops the body; CarToRobo sets both back to 1.
        rb.drag = 500;
        rb.angularDrag = 500;
        GetComponent<RCC_CarControllerV3>().canControl = false;

        mainChar.SetActive(false);
        transChar.SetActive(true);
        transChar.GetComponent<Animator>().SetBool("CarToRobo", true);

        carCam = SingletonForScripts<References>.Instance.roboCarCam.transform;
        carCam.GetComponent<RCC_Camera>().TPSDistance = 9;

        // Death lowers the speed to -1, so it is set again here.
        camRotateAroundSpeed = -2.5f;
        rotateCam = true;
    }

    public void CarToRobo()
    {
        Transform player = SingletonForScripts<References>.Instance.player.transform;
        // The player takes over the car's exact position and rotation.
        player.position = transform.position;
        player.rotation = transform.rotation;

        player.gameObject.SetActive(true);

        Transform sf = SingletonForScripts<References>.Instance.sf.transform;
        // The second camera starts where the car camera was, so the view does not jump when the
        // two are swapped.
        sf.position = carCam.position;
        sf.rotation = carCam.rotation;

        carCam.gameObject.SetActive(false);
        sf.gameObject.SetActive(true);

        if (!SingletonForScripts<References>.Instance.isLevelEnded)
        {
            SingletonForScripts<References>.Instance.ShowRoboControlles();
        }

        isBusy = false;

        // Puts back the distance of 4.5 that TransformToRobo and Death raised to 9.
        carCam.GetComponent<RCC_Camera>().TPSDistance = 4.5f; 

        mainChar.SetActive(true);
        transChar.SetActive(false);

        rotateCam = false;

        rb.drag = 1;
        rb.angularDrag = 1;

        // Resets the animated model's scale before it is hidden, ready for the next transform.
        transChar.transform.localScale = new Vector3(1.65f, 1.65f, 1.65f);

        transChar.GetComponent<Animator>().SetBool("CarToRobo", false);
        SingletonForScripts<References>.Instance.isTransformed = false;

        // Comes last, since disabling the object stops its Update and FixedUpdate.
        gameObject.SetActive(false);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Exploder")
        {
            // Only the first contact point is used as the blast centre.
            Exploder(collision.contacts[0].point);
        }
        else if (collision.gameObject.tag == "TrafficCar")
        {
            collision.gameObject.GetComponent<TrafficHealthManager>().GetDamage(50);
        }
        else if (collision.gameObject.tag == "Human")
        {
            collision.gameObject.GetComponent<RagdollObjectRefrence>().ActivateRagdoll();
        }
        else if (collision.gameObject.tag == "Enemy")
        {
            MonoBehaviour[] mbs = collision.gameObject.GetComponents<MonoBehaviour>();
            foreach (var mb in mbs)
            {
                if (mb is IEnemyGeneralStats enemy)
                {
                    // Each component on the enemy that implements the interface gets the impact
                    // speed.
                    enemy.HitByCar(collision.relativeVelocity.magnitude);
                }
            }
        }
    }

    public void Exploder(Vector3 hit)
    {
        // Moves the one shared exploder to the hit point, then breaks things within 7 units into
        // about 20 pieces.
        exploder.transform.position = hit;
        exploder.ExplodeSelf = false;
        exploder.Force = 10;
        exploder.TargetFragments = 20;
        exploder.Radius = 7;
        exploder.UseForceVector = false;

        exploder.ExplodeRadius();
    }

    public void Death()
    {
        isBusy = true;
        SingletonForScripts<References>.Instance.HideCarControlles();
        rb.drag = 500;
        rb.angularDrag = 500;
        GetComponent<RCC_CarControllerV3>().canControl = false;

        carCam = SingletonForScripts<References>.Instance.roboCarCam.transform;
        carCam.GetComponent<RCC_Camera>().TPSDistance = 9;

        Instantiate(deathExplosion, transform.position, Quaternion.identity);

        // Builds a new array with every slot set to blackMat; assigning the whole array is what
        // applies it.
        Material[] mats = new Material[carMesh.materials.Length];

        for (int i = 0; i < mats.Length; i++)
        {
            mats[i] = blackMat;
        }

        carMesh.materials = mats;
       
        camRotateAroundSpeed = -1;
        rotateCam = true;
    }
}
