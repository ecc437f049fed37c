using UnityEngine;

public class AdsVersionSwitcher : MonoBehaviour
{
	public GameObject[] showInGoogle;
	public GameObject[] showInAmazon;
	private void Start()
	{
		bool flag = true;
		for (int i = 0; i < this.showInGoogle.Length; i++)
		{
			this.showInGoogle[i].SetActive(flag);
		}
		for (int j = 0; j < this.showInAmazon.Length; j++)
		{
			this.showInAmazon[j].SetActive(!flag);
		}
	}
}
