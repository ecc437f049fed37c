/*
 * Decorates a tree one toy at a time: each PushToy activates the next toy, saves the count to
 * PlayerPrefs and, when called by the player, pays money and plays a sound. The tenth toy
 * activates the after-collect objects and, for the player, pays a bonus, plays sounds and launches
 * every firework after its own random delay. Trigger callbacks tell the GameController when the
 * player enters or leaves.
 */
using UnityEngine;
using System.Collections;

public class Elka: MonoBehaviour
{
	public int ident;
	
	public GameObject[] toys;
	public GameObject[] afterCollectToys;
	
	public GameObject[] fireworks;

	public int currentToy = 0;

	public void PushToy(bool byPlayer = true)
	{
		print("push toy "+currentToy);
		toys[currentToy].SetActive(true);
        currentToy++;

		// The key appends ident, so each tree keeps its own count; for example, ident 3 saves to
		// value_elka3.
		PlayerPrefs.SetInt("value_elka"+ident, currentToy);

		if (byPlayer)
			GameController.Instance.GimmeMoney(5);

        if (currentToy == 10)
		{			
			foreach(var p in afterCollectToys)	
			{
				p.SetActive(true);
			}

			if (byPlayer)
			{
				GameController.Instance.GimmeMoney(20);

				for (int i = 0; i < fireworks.Length; i++)
				{
					StartCoroutine(LateFireworks(fireworks[i], UnityEngine.Random.Range(0f, 2f)));
				}
				
				SoundManager.Instance.PlaySoundAt("soundFireworks", this.transform, true);
				SoundManager.Instance.PlaySoundAt("soundElka", this.transform, true);
			}
		}
		else
		{
			if (byPlayer)
				SoundManager.Instance.PlaySoundAt("soundToy", this.transform, true);
		}
	}
	
	IEnumerator LateFireworks(GameObject firework, float time)
	{
		yield return new WaitForSeconds(time);
		firework.SetActive(true);
		yield return new WaitForSeconds(2f);
		firework.SetActive(false);
	}

    private void OnTriggerEnter(Collider coll)
    {
        bool player = coll.tag == "Player";
        bool notEnd = currentToy < 10;

        // We need it here, because OnPointerUp wont work if player
        // doesn't release pointer interaction at the first step
        if (player && notEnd)
            GameController.Instance.ProcessElka(this, true);
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.tag == "Player")
            GameController.Instance.ProcessElka(this, false);
    }
}
