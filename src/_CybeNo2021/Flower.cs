/*
 * Grows, ripens and withers a flower over about two hundred one-second ticks, sets the linked
 * tree's first loot ingredient count, and gives its current health value to the player if the tree
 * is gone.
 */
using UnityEngine;

public class Flower : MonoBehaviour {
    public TreeController treec;

    public float tlife;
    public float gethealthmax;
    public float gethealthcur;
    public int ilife;

    private void Awake() {
        tlife = 0;
        ilife = 0;

        transform.localScale = new Vector3(0, 1, 1);
    }

    private void Update() {
        tlife += Time.deltaTime;
        // Ages by one tick once more than a second has passed; any leftover time is discarded.
        if (tlife > 1) {
            tlife = 0;
            ilife += 1;

            if (treec == null) {
                GameController.Instance.playerData.ChangeStats(gethealthcur, gethealthcur, gethealthcur, gethealthcur, gethealthcur);
                Destroy(gameObject);
                return;
            }

            if (ilife < 50) {
                treec.loot.ingredients[0].count = 1;
                transform.localScale = new Vector3(ilife / 50f, 1, 1);
            } else
            if (ilife > 150) {
                treec.loot.ingredients[0].count = 1;
                transform.localScale = new Vector3(1 - ((ilife - 150) / 50f), 1, 1);
            } else {
                treec.loot.ingredients[0].count = 2;
            }

            // Y and Z follow the width at half strength, so a width of 0.5 gives 0.75.
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x * 0.5f + 0.5f, transform.localScale.x * 0.5f + 0.5f);
            gethealthcur = (int)(transform.localScale.x * gethealthmax);

            if (ilife > 200) {
                Destroy(gameObject);
            }
        }
    }
}
