/*
 * Shows XP progress each frame: the bar fills by progress between the previous and next level
 * thresholds, so 150 XP between 100 and 200 fills 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextXP : MonoBehaviour {
    public Image ind;

    Text txt;
    GameController gc;

    private void Awake() {
        gc = GameController.Instance;
        txt = GetComponent<Text>();
    }

    void Update() {
        ind.fillAmount = (float)(gc.playerXP - gc.playerXPtogetLVLprev) / (gc.playerXPtogetLVL - gc.playerXPtogetLVLprev);
        txt.text = gc.playerXP.ToString() + "/" + gc.playerXPtogetLVL.ToString();
    }
}
