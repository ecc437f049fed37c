/*
 * Turns the object toward a target every frame and keeps it inactive while the target is null.
 */
using UnityEngine;

public class Pointer : MonoBehaviour {
    public Transform target;

    public void SetTarget(Transform tr) {
        target = tr;
        gameObject.SetActive(target != null);
    }

    void Update() {
        gameObject.SetActive(target != null);
        if (target != null) {
            transform.LookAt(target.transform);
            var v = transform.localRotation.eulerAngles;
            // Pitch is pinned to 90 degrees, so only the heading from LookAt is kept.
            v.x = 90;
            transform.localRotation = Quaternion.Euler(v);
        }
    }
}
