/*
 * At start, activates every object in showInGoogle and deactivates every object in showInAmazon,
 * because googleVersion is fixed to true.
 */
using UnityEngine;

public class AdsVersionSwitcher : MonoBehaviour
{
	public GameObject[] showInGoogle;
	public GameObject[] showInAmazon;
	private void Start()
	{
		bool googleVersion = true;
		for (int i = 0; i < this.showInGoogle.Length; i++)
		{
			this.showInGoogle[i].SetActive(googleVersion);
		}
		for (int j = 0; j < this.showInAmazon.Length; j++)
		{
			this.showInAmazon[j].SetActive(!googleVersion);
		}
	}
}
