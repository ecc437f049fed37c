/*
 * A bed: while the player is inside its trigger the sleep button shows, and Sleeeep starts a
 * coroutine. The coroutine hides the button, blacks out both faders and waits for
 * GameController.FastTimeSpend with sleepSeconds and timeSpend. It then raises max energy and
 * energy to their caps and clears the screen.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Кровать: сон проматывает время и восстанавливает энергию полностью 
/// </summary>
public class Sleeping : MonoBehaviour
{
	public float sleepSeconds = 3f;
	public float timeSpend = 0.3f;
	/// <summary>
	/// Remembers whether the player is still inside, so the button comes back after sleep only if
	/// they did not leave meanwhile.
	/// </summary>
	bool playerNear;

	public void Sleeeep()
	{
		StartCoroutine(Sleep());
	}

	IEnumerator Sleep()
	{
		GameController gc = GameController.Instance;
		gc.btnSleep.SetActive(false);
		gc.textSleeping.SetActive(true);
		gc.faderBlack1.color = Color.black;
		gc.faderBlack2.color = Color.black;
		yield return StartCoroutine(gc.FastTimeSpend(sleepSeconds, timeSpend));
		gc.playerData.ChangeMaxEnergy(gc.playerData.maxEnergyMax);
		gc.playerData.ChangeEnergy(gc.playerData.energyMax);
		gc.faderBlack1.color = Color.clear;
		gc.faderBlack2.color = Color.clear;
		gc.textSleeping.SetActive(false);
		gc.btnSleep.SetActive(playerNear);
	}

	void OnTriggerEnter(Collider coll)
	{
		if (coll.CompareTag("Player"))
			GameController.Instance.btnSleep.SetActive(playerNear = true);
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.CompareTag("Player"))
			GameController.Instance.btnSleep.SetActive(playerNear = false);
	}
}
