/*
 * Hides its object when a countdown ends; _time keeps the largest duration, so re-enabling
 * restarts the countdown from it.
 */
using UnityEngine;

public class HistoryPhraseRemove : MonoBehaviour {

    float _time;

    public float time = 5f;

    private void OnEnable() {
        if (time > _time) {
            _time = time;
        } else {
            time = _time;
        }
    }

    void Update() {
        time -= Time.deltaTime;
        if (time <= 0) {
            Hide();
        }
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
