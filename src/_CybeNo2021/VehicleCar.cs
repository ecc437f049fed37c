/*
 * Rideable car: touching its trigger seats the player, and Update keeps the player's transform at
 * playerPlace. FixedUpdate drives the car only while a 1-unit ray below wheel hits something.
 * SetInCarFalse releases the player and starts a 5 s timer, which must run out before the trigger
 * accepts them again.
 */
using UnityEngine;

public class VehicleCar : MonoBehaviour {

    public float timer;
    public bool inCar;
    public bool inAir;
    public float speed;
    public float speedRot;
    public Transform wheel;
    public Transform playerPlace;
    private Rigidbody rb;
    private Transform pltr;
    private GameObject btn;
    private float lerpSpeed;
    float h, v;
    Vector3 vdown = new Vector3(0, -1, 0);
    public void SetInCarFalse() {
        timer = 5;
        inCar = false;

        pltr.GetComponent<Rigidbody>().useGravity = true;
        pltr.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob = true;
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
            if (timer == 0) {
                inCar = true;
                pltr.GetComponent<AudioSource>().enabled = false;
                pltr.GetComponent<Rigidbody>().useGravity = false;
                pltr.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob = false;
                btn.transform.localScale = new Vector3(1, 1, 1);
                // Turns the player to face along the car's heading while keeping their own pitch
                // and roll.
                pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
                btn.GetComponent<ButtonBoat>().boat = gameObject;
            }
        }
    }

    void FixedUpdate() {
        h = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        v = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
        // The car counts as grounded when anything lies within 1 unit along the wheel's down axis;
        // while airborne it takes no input.
        if (Physics.Raycast(wheel.position, -wheel.up, 1)) {
            inAir = false;
        } else {
            inAir = true;
        }
        if (inCar) {
            if (!inAir) {

                if (Mathf.Abs(v) > 0.1f) {
                    if (v < 0) {
                        // Reverse is weaker: full back input of -1 becomes -0.7 before the force
                        // is applied.
                        v = v * 0.7f;
                    }
                    rb.AddForce(transform.forward * speed * v);
                }

                if (Mathf.Abs(h) > 0.1f) {
                    // Torque is scaled by v, so with no throttle the car barely turns, and
                    // steering flips direction when v is negative. At h = 1 and v = -0.7 it yaws
                    // at -0.7 × speedRot.
                    rb.AddTorque(transform.up * speedRot * h * v);
                }
            }
        }
    }
    void Update() {
        if (timer > 0) {
            timer -= Time.deltaTime;
        } else {
            timer = 0;
        }
        if (inCar) {
            // Quaternion.Lerp clamps the factor Time.time × 0.0025 to 1, which it reaches after
            // 400 s of play time.
            pltr.rotation = Quaternion.Lerp(pltr.rotation, playerPlace.rotation, Time.time * lerpSpeed);
            pltr.position = playerPlace.position;
        }
    }
}
