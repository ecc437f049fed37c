using UnityEngine;

public class TreeController : MonoBehaviour {
    public CraftingRecipe loot;
}
