/*
 * Rideable airplane: touching its trigger seats the player, Update pins the player's transform to
 * playerPlace, and FixedUpdate turns the Horizontal and Vertical axes into physics forces. A ray
 * cast down from wheel chooses flight handling (pitch, roll, drag 3) or ground handling (taxi
 * turning, drag 2.5). SetInCarFalse releases the player and starts a 5 s timer. The trigger
 * accepts the player again only after Update has reset that timer to exactly 0.
 */
using UnityEngine;

public class VehicleAirplane : MonoBehaviour {

    public float timer;
    public bool inAirplane;
    public bool inAir;
    public float speed;
    public float speedRot;
    public Transform wheel;
    public Transform playerPlace;
    private Rigidbody rb;
    private Transform pltr;
    private GameObject btn;
    private float lerpSpeed;

    /// <summary>
    /// Input axes and thrust state; thrust carries over between physics steps and is kept between 0
    /// and 5.
    /// </summary>
    float h, v, acc, acct, thrust, qe;

    Vector3 vdown = new Vector3(0, -1, 0);

    /// <summary>
    /// Restores the player's gravity, head bob and audio, hides the exit button and levels the
    /// player to yaw only. The 5 s timer stops the trigger from seating the player again straight
    /// away.
    /// </summary>
    public void SetInCarFalse() {
        timer = 5;
        inAirplane = false;
        pltr.GetComponent<Rigidbody>().useGravity = true;
        pltr.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob = true;
        pltr.GetComponent<CharacterController>().enabled = false;
        btn.transform.localScale = new Vector3(0, 0, 0);
        pltr.rotation = Quaternion.Euler(0, pltr.rotation.eulerAngles.y, 0);
        pltr.GetComponent<AudioSource>().enabled = true;
    }

    void Awake() {
        lerpSpeed = 0.0025f;
        btn = GameObject.Find("ButtonExitFromVehicle");
        pltr = GameObject.Find("FPSController").transform;
        rb = GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider col) {
        if (col.CompareTag("Player")) {
            // The exact zero comparison works because Update sets a finished countdown to 0.
            if (timer == 0) {
                inAirplane = true;
                pltr.GetComponent<CharacterController>().enabled = false;
                pltr.GetComponent<AudioSource>().enabled = false;
                pltr.GetComponent<Rigidbody>().useGravity = false;
                pltr.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob = false;
                btn.transform.localScale = new Vector3(1, 1, 1);
                pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
                btn.GetComponent<ButtonBoat>().boat = gameObject;
            }
        }
    }

    void FixedUpdate() {
        h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        v = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
        acc = 0;
        qe = 0;

        // The plane counts as grounded when anything lies within 1 unit along the wheel's own down
        // axis, so a tilted plane probes in the tilted direction.
        if (Physics.Raycast(wheel.position, -wheel.up, 1)) {
            inAir = false;
        } else {
            inAir = true;
        }
        if (inAirplane) {
            if (inAir) {
                rb.drag = 3;

                if (Mathf.Abs(v) > 0.1f) {
                    transform.Rotate(speedRot * v * 0.75f * Time.fixedDeltaTime, 0, 0);
                }
                if (Mathf.Abs(h) > 0.1f) {
                    transform.Rotate(0, 0, speedRot * h * -2 * Time.fixedDeltaTime);
                }
                if (Mathf.Abs(qe) > 0.1f) {
                    transform.Rotate(0, speedRot * qe * 0.8f * Time.fixedDeltaTime, 0);
                }

                if (Mathf.Abs(acc) > 0.1f) {
                    thrust += Time.fixedDeltaTime;
                    if (thrust > 5)
                        thrust = 5;

                    rb.AddForce(transform.up * thrust / 4.5f);

                    transform.Rotate(speedRot * -0.011f * Time.fixedDeltaTime, 0, 0);
                } else {
                    // With no thrust input, thrust drains at 0.25 per second, for example from the
                    // cap of 5 to 0 in 20 s.
                    thrust -= Time.fixedDeltaTime * 0.25f;
                    if (thrust < 0)
                        thrust = 0;
                }
                // A constant cruise push of half of speed, plus up to one more full speed as
                // thrust nears 5.
                rb.AddForce(transform.forward * speed * 0.5f);
                rb.AddForce(transform.forward * speed * thrust / 5f);
            } else
                if (!inAir) {
                rb.drag = 2.5f;

                if (Mathf.Abs(v) > 0.1f) {
                    rb.AddTorque(transform.right * speedRot * v * 0.002f);
                }
                if (Mathf.Abs(h) > 0.1f) {
                    // Ground steering scales with squared velocity, so a stationary plane cannot
                    // turn, and turning sharpens quickly as speed rises.
                    transform.Rotate(0, speedRot * h * 0.04f * rb.velocity.sqrMagnitude * Time.fixedDeltaTime, 0);
                }

                if (Mathf.Abs(acc) > 0.1f) {
                    thrust += Time.fixedDeltaTime;
                    if (thrust > 5)
                        thrust = 5;

                    rb.AddForce(transform.up * rb.velocity.sqrMagnitude * 0.15f * acc);
                    rb.AddTorque(transform.right * speedRot * -0.07f);
                } else {
                    thrust -= Time.fixedDeltaTime * 0.25f;
                    if (thrust < 0)
                        thrust = 0;
                }
                rb.AddForce(transform.forward * speed * thrust / 5f);
            }
        }
    }


    void Update() {
        if (timer > 0) {
            timer -= Time.deltaTime;
        } else {
            timer = 0;
        }
        if (inAirplane) {
            // Quaternion.Lerp clamps its factor, and Time.time × 0.0025 reaches 1 after 400 s of
            // play. The later a ride starts, the faster the view snaps to the seat's rotation.
            pltr.rotation = Quaternion.Lerp(pltr.rotation, playerPlace.rotation, Time.time * lerpSpeed);
            pltr.position = playerPlace.position;
        }
    }
}
