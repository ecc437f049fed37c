/*
 * Holds an Image and a Text that other scripts fill in.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootJournalItem : MonoBehaviour
{
	public Image imag;
	public Text text;
}
