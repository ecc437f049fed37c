/*
 * Names its object after the status text and displays that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusItem : MonoBehaviour {
    [Header("References")]
    public Text statusText;

    public void Init(string text) {
        name = text;
        statusText.text = text;
    }
}
