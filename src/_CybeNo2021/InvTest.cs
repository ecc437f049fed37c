/*
 * When go is set, copies the three inventory singletons into its fields once, then clears the
 * flag.
 */
using UnityEngine;

public class InvTest : MonoBehaviour {
    public InventoryPanel ipBase;
    public InventoryBackpack ipBack;
    public InventoryEquipped ipEq;
    public bool go;

    void Update() {
        if (go) {
            ipBase = InventoryPanel.Instance;
            ipBack = InventoryBackpack.Instance;
            ipEq = InventoryEquipped.Instance;

            go = false;
        }
    }
}
