/*
 * Drives the player's game-level state. It loads saved money and forwards damage and jumps to
 * PlayerData. On death, win or loss it shows the matching screen and freezes time. Its trigger
 * handlers keep a list of nearby crafting objects, pass loot objects to GameController on enter
 * and exit, and track whether the player is in water.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerController : MonoBehaviour
{

	public AudioSource getHitSound;

	public bool isActive;
	public int money;

	public UnityEngine.UI.Text[] wtxt;
	WeaponController wc;
	public PlayerData playerData;

	bool Water;
	public float weight;

	public FirstPersonController fps;

	public bool inboat;
	public List<CraftingObject> craftingObjects;

	void Start()
	{
		// player controller за коллайдер с триггерами, чтобы собирать вещи, отыгрывать звуки и тд
		//а тут его выключаем
		GameController.Instance.playerController.gameObject.GetComponentInChildren<CharacterController>().enabled = false;

		isActive = true;

		wc = GetComponent<WeaponController>();

		// Money falls back to 300 when nothing is saved under the key.
		money = PlayerPrefs.HasKey("money")?PlayerPrefs.GetInt("money"):300;
		fps = gameObject.GetComponent<FirstPersonController>();
        craftingObjects = new List<CraftingObject>();

        UpdateScore();
    }
	public void GetHit(float damage)
	{
		getHitSound.Play();
		playerData.ChangeHealth(-damage, true, true);
	}
	public void OnJump()
	{
			playerData.ChangeEnergy(-6);
	}
	public void UpdMissionGUI()
	{

    }

	public void UpdateScore()
	{

    }
	/// <summary>
	/// After a quarter-second delay, fills the first seven weapon labels as bullets in magazine
	/// over spare magazines times magazine size. wtxt and weapons need at least seven entries.
	/// </summary>
	IEnumerator UpdateWGUIALL()
	{
		yield return new WaitForSeconds(0.25f);
		for (int i = 0; i <7; i++) {
			wtxt[i].text=wc.weapons[i].bulletsInMag.ToString() + "/" +  (wc.weapons[i].bulletsMag * wc.weapons[i].bulletsMagSize).ToString();
		}
	}
	public void UpdateWGUI()
	{
		wtxt[wc.currentWeaponId].text=wc.weapons[wc.currentWeaponId].bulletsInMag.ToString() + "/" +  (wc.weapons[wc.currentWeaponId].bulletsMag * wc.weapons[wc.currentWeaponId].bulletsMagSize).ToString();
	}
	void Update()
	{
		// Throttled to every 20th frame.
		if(Time.frameCount % 20 == 0 ) {
			UpdateMissionGUI();
			WaterSlowUpd();
		}
	}
	public void UpdateMissionGUI() {
		
        
    }

	public void Death()
	{
		isActive = false;
        // Truncates the score to whole steps of 200: scores 450 gives 2, so 500 + 400 = 900.
        GameController.Instance.scoresToNewLife = 500 + 200 * (int)(GameController.Instance.scores / 200.0f);
        Debug.LogWarning("YOU DIE!");
		GameObject.Find("sndDie").GetComponent<AudioSource>().Play();
		GBNFlurry.Instance.pSetEventStr("Dead");
		Analytics.MonoSingleton<Analytics.Flurry>.Instance.EndLogEvent("timed-event");
		Lose();
	}

	public void HideGameGUI()
	{
		GameObject.Find("Game").SetActive(false);
    }

	public void Win()
	{

		isActive = false;
        Debug.LogWarning("YOU WIN!");
        GameController.Instance.ScreenWin.SetActive(true);
        GameController.Instance.HideJOY();
        // A time scale of 0 freezes scaled time, and PlayerData.UpdateHealth stops calling Death
        // once it is 0.
        Time.timeScale = 0.0f;



    }

	public void Lose()
	{

		isActive = false;
        Debug.LogWarning("YOU LOSE!");
        GameController.Instance.ScreenLose.SetActive(true);
        GameController.Instance.HideJOY();

        Time.timeScale = 0.0f;



	}

	public void StopAll()
	{
	}
	public void StartAll()
	{
	}

	public void WaterSlowUpd()
	{
	
	}

	/// <summary>
	/// Linear search that returns the index of the first nearby crafting object of that type, or
	/// -1.
	/// </summary>
	public int GetCraftingObject(ItemType type)
    {
		for (int i = 0; i < craftingObjects.Count; i++)
		{
			if (craftingObjects[i].currentType == type)
				return i;
		}
		return -1;
	}

	public void OnTriggerEnter(Collider Coll)
	{
		// An object reached by several trigger colliders is added once per entry, and Remove on
		// exit drops one occurrence at a time.
		if (Coll.gameObject.GetComponent<CraftingObject>())
			craftingObjects.Add(Coll.GetComponent<CraftingObject>());
		if (Coll.CompareTag("Loot"))
			GameController.Instance.ProcessLoot(Coll, true);
		if (Coll.gameObject.layer == LayerMask.NameToLayer("Water"))
			Water = true;
	}
	public void OnTriggerExit(Collider Coll)
	{
		if (Coll.gameObject.GetComponent<CraftingObject>())
			craftingObjects.Remove(Coll.GetComponent<CraftingObject>());
		if (Coll.CompareTag("Loot"))
			GameController.Instance.ProcessLoot(Coll, false);

		if (Coll.gameObject.layer== LayerMask.NameToLayer("Water"))
			Water = false;
	}

}
