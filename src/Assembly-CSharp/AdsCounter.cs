/*
 * Counts named events in PlayerPrefs and calls GBNHZshow.Instance.ShowNow on some counts. It also
 * calls ShowNow when a positive adsTimer runs out, and every 360 seconds of play unless a hurt
 * event was recorded in the last 10 seconds.
 */
using System;
using UnityEngine;

public class AdsCounter : MonoBehaviour
{
	private static AdsCounter _instance;
	/// <summary>
	/// A negative value means no countdown is running. Update only ticks it while it is above zero
	/// and fires once when it crosses zero.
	/// </summary>
	private float adsTimer = -1f;
	public float lastHurtTimer;
	public float lastHurt;
	public static AdsCounter Instance
	{
		get
		{
			if (AdsCounter._instance == null)
			{
				AdsCounter._instance = UnityEngine.Object.FindObjectOfType<AdsCounter>();
			}
			return AdsCounter._instance;
		}
	}
	public void Update()
	{
		if (this.adsTimer > 0f)
		{
			this.adsTimer -= Time.deltaTime;
			if (this.adsTimer <= 0f)
			{
				GBNHZshow.Instance.ShowNow();
			}
		}
		this.lastHurtTimer += Time.deltaTime;
		if (this.lastHurtTimer > 360f)
		{
			if (Time.time - this.lastHurt > 10f)
			{
				GBNHZshow.Instance.ShowNow();
			}
			// Subtracting keeps the overshoot, so checks stay on a 360 s cadence; for example,
			// 360.02 leaves 0.02.
			this.lastHurtTimer -= 360f;
		}
	}
	public void ADSCounter(string type)
	{
		// The count is kept under "ads_" plus the type, so it persists between sessions. Pause
		// shows on every third call.
		int count = PlayerPrefs.GetInt("ads_" + type, 0) + 1;
		if (type == "levelUp")
		{
			if (count != 0 && count % 1 == 0)
			{
				GBNHZshow.Instance.ShowNow();
			}
		}
		else
		{
			if (type == "pause")
			{
				if (count != 0 && count % 3 == 0)
				{
					GBNHZshow.Instance.ShowNow();
				}
			}
			else
			{
				if (type == "hurt")
				{
					if (count != 0 && count % 1 == 0)
					{
						this.lastHurt = Time.time;
					}
				}
			}
		}
		print("adsCounter: " + type + " " + count);
		PlayerPrefs.SetInt("ads_" + type, count);
	}
}
