/*
 * On its first touch by an Animal- or Bot-tagged collider, the trap sets that object's
 * BotController health to 0, snaps its two jaw parts shut and destroys itself life seconds later.
 */
using UnityEngine;

public class Trap : MonoBehaviour {

    public Transform p1;
    public Transform p2;

    bool sprung;

    public float life = 10;

    void Update() {
        if (sprung) {
            life -= Time.deltaTime;
            // The countdown runs only after the trap has sprung, and it defaults to 10 s.
            if (life < 0) {
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider col) {
        if (!sprung) {
            if (col.CompareTag("Animal") || col.CompareTag("Bot")) {
                col.GetComponent<BotController>().HealthCurrent = 0;
                GameObject.Find("sndTrap").GetComponent<AudioSource>().Play();
                GetComponent<Rigidbody>().AddForce(0, 60, 0);
                p1.Rotate(-90, 0, 0);
                p2.Rotate(90, 0, 0);
                sprung = true;
            }
        }
    }
}
