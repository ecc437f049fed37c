/*
 * Rideable boat with the same enter and exit cycle as the car and airplane, but it reaches the
 * exit button through GameController.Instance and does no ground check. While the player rides,
 * FixedUpdate pushes the boat along its forward axis from Vertical input and yaws it with torque
 * about its up axis from Horizontal input. Update keeps the player at playerPlace.
 */
using UnityEngine;

public class VehicleBoat : MonoBehaviour {
    public float timer;

    public float speed = 8;
    public float speedRot = 14;

    public bool inBoat;

    public Transform playerPlace;

    private Transform pltr;
    private GameObject btn;
    private Rigidbody rb;

    private float lerpSpeed;

    public void SetInBoatFalse() {
        // The 5 s timer stops the trigger from seating the player again until Update has counted
        // it down and set it back to 0.
        timer = 5;
        inBoat = false;
        pltr.GetComponent<Rigidbody>().useGravity = true;
        pltr.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob = true;
        GameController.Instance.buttonExitFromVehicle.transform.localScale = new Vector3(0, 0, 0);
        pltr.rotation = Quaternion.Euler(0, pltr.rotation.eulerAngles.y, 0);
        pltr.GetComponent<AudioSource>().enabled = true;
    }

    void Awake() {
        lerpSpeed = 0.0025f;
        pltr = GameObject.Find("FPSController").transform;
        rb = GetComponent<Rigidbody>();
        // If no seat is assigned, the player is pinned to the boat's own pivot.
        if (playerPlace == null) {
            playerPlace = transform;
        }
    }

    void OnTriggerEnter(Collider col) {
        if (col.CompareTag("Player")) {
            if (timer == 0) {
                inBoat = true;
                pltr.GetComponent<AudioSource>().enabled = false;
                pltr.GetComponent<Rigidbody>().useGravity = false;
                pltr.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>().m_UseHeadBob = false;
                GameController.Instance.buttonExitFromVehicle.transform.localScale = new Vector3(1, 1, 1);
                pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
                GameController.Instance.buttonExitFromVehicle.GetComponent<ButtonBoat>().boat = gameObject;
            }
        }
    }

    void FixedUpdate() {
        if (inBoat) {
            // Input below 0.3 in size is ignored as a dead zone; above that, force scales with the
            // raw axis, for example 0.5 × 8 = 4.
            if (Mathf.Abs(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical")) > 0.3f) {
                rb.AddForce(transform.forward * speed * UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical"));
            }
            if (Mathf.Abs(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal")) > 0.3f) {
                rb.AddTorque(transform.up * speedRot * UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"));
            }
        }
    }
    void Update() {
        if (timer > 0) {
            timer -= Time.deltaTime;
        } else {
            timer = 0;
        }
        if (inBoat) {
            // Here the player turns toward the boat's rotation, not the seat's, unlike the car and
            // airplane.
            pltr.rotation = Quaternion.Lerp(pltr.rotation, transform.rotation, Time.time * lerpSpeed);
            pltr.position = playerPlace.position;
        }
    }
}
