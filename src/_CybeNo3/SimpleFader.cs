/*
 * Fades the attached Image by counting its alpha down from the timer at the given speed, then
 * leaves it fully transparent black.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleFader : MonoBehaviour {
    public Color color = new Color(1, 1, 1, 1);
    public float timer;
    public float speed = 1;
    Image img;
    private void Awake() {
        img = GetComponent<Image>();
    }

    public void StartFade(Color c, float t = 1, float sp = 2) {
        color = c;
        timer = t;
        speed = sp;
    }

    void Update() {
        if (timer > 0) {
            // With the defaults t=1 and sp=2, the fade lasts half a second.
            timer -= Time.deltaTime * speed;
            color = new Color(color.r, color.g, color.b, timer);
        }
        else {
            timer = 0;
            color = new Color(0, 0, 0, 0);
        }
        img.color = color;
    }
}
