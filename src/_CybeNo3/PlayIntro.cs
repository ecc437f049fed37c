/*
 * Caches the blur effect and animator on start; FinishCamera destroys whichever is present, then
 * removes this component.
 */
using UnityEngine;

public class PlayIntro : MonoBehaviour {
    public UnityStandardAssets.ImageEffects.BlurOptimized bo;
    public Animator a;
    void Start() {
        bo = GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
        a = GetComponent<Animator>();
    }
    public void FinishCamera() {
        if (bo != null) {
            Destroy(bo);
        }
        if (a != null) {
            Destroy(a);
        }
        Destroy(this);
    }
}
