/*
 * Plain data for a loot notice: its text, a time and its screen object.
 */
using UnityEngine;

public class LootMessage
{
	public string text;
	public float time;
	public GameObject screenObject;
}
