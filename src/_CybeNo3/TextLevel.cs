/*
 * Shows the game controller's player level in the attached Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLevel : MonoBehaviour {
    Text txt;

    private void Awake() {
        txt = GetComponent<Text>();
    }

    void Update() {
        txt.text = GameController.Instance.playerLVL.ToString();
    }
}
