/*
 * Writes the game controller's score into the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresText : MonoBehaviour {
    Text txt;

    private void Awake() {
        txt = GetComponent<Text>();
    }
    void Update() {
        UpdSc();
    }
    public void UpdSc() {
        txt.text = GameController.Instance.scores.ToString();
    }
}
