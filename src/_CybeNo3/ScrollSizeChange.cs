/*
 * Sets the attached scrollbar's size to zero in every LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollSizeChange : MonoBehaviour {

    Scrollbar scroll;

    void Start() {
        scroll = GetComponent<Scrollbar>();
    }

    void LateUpdate() {
        scroll.size = 0;
    }
}
