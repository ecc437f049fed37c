/*
 * Plain serializable data record with no methods, bundling an item type, six floats, loot,
 * item-type and count arrays, a length and a game object reference.
 */
using UnityEngine;
using System;
[Serializable]
public class Build
{
    public ItemType it;
    public float x;
    public float y;
    public float z;
    public float a;
    public float b;
    public float c;
    public LootItem lootM;
    public ItemType[] typeM;
    public int[] countM;
    public int Length;
    public GameObject G_O;

}
