/*
 * Runs a day-night cycle: stime advances by speed degrees per second from 0 to 360, turns this
 * transform about z, and is read as a clock at 15 degrees per hour after shifting by
 * offsetDayInGrad. A brightness factor time, 1 at stime 0 or 360 and 0 at 180, blends sun
 * intensity and color, ambient light, fog and skybox. When the hour value falls, the shared day
 * count goes up and is shown and logged.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class DayNightSurvival : MonoBehaviour
{
	private static DayNightSurvival _instance;

	public Color colorDay = Color.white;
	public Color colorNight = Color.black;
	public Color colorAmbDay = Color.white;
	public Color colorAmbNight = Color.black;
	public Color fogColor;

	public float speed = 10f;
	public float time = 1;
	public float stime = 0f;
	public float maxIntensity = 1f;

	public Light sun;

	public Material skybox;
	
	public int offsetDayInGrad = 180;

	public Text dayCounter;

	[Header("SurviveInfo")]
	public GameObject infoBox;
	public Text infoText;
	
	float hideInfoAfter;

	public int h;
	public int m;
	int prevh;
	Color sunColor;
	float rx;
	float ry;
	Color ambColor;
	bool oneshot = false;

	public static DayNightSurvival Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<DayNightSurvival>();

			return _instance;
		}
	}

	void Awake()
	{
		rx = transform.rotation.eulerAngles.x;
		ry = transform.rotation.eulerAngles.y;

		fogColor = RenderSettings.fogColor;
	}

	public float GetDayTime()
	{
		return speed * 4000;
	}

	/// <summary>
	/// Jumps ahead by tm of a full cycle, so 0.25 adds 90 degrees; one 360 is removed when the sum
	/// passes the end.
	/// </summary>
	public void AddTime(float tm)
	{
		stime += tm * 360f;
		if (stime > 360)
		{
			stime -= 360;
		}
	}

	void Update()
	{
		UpdateTime();
	}

	public void UpdateTime()
	{
		stime += Time.deltaTime * speed;

		// Unlike AddTime, overflow here resets to 0 and drops the remainder.
		if (stime > 360)
		{
			stime = 0;
		}

		prevh = h;
		// With offset 180 and stime 97.5, (int)277.5 is 277, so h is 18 and m is (int)1108 minus
		// 1080, which is 28.
		h = (int)((int)(stime + offsetDayInGrad)%360 / 15.0f);
		m = (int)(((int)(stime + offsetDayInGrad)%360 / 15.0f * 60)) - h * 60;

		// An hour smaller than last frame's marks the wrap from 23 to 0.
		if (prevh > h)
		{
			GameController.Instance.Day++;
			dayCounter.text = "DAY "+GameController.Instance.Day.ToString();
            LootJournal.Instance.AddText(GameController.Instance.Day.ToString() + " days", null);
		}

        float hue, saturation, brightness;
        Color.RGBToHSV(fogColor, out hue, out saturation, out brightness);
        // Uses time from the previous frame, since time is recomputed below; at night the fog
        // keeps 20 percent of its base brightness.
        RenderSettings.fogColor = Color.HSVToRGB(hue, saturation, brightness * 0.8f * time + brightness * 0.2f);

        transform.rotation = Quaternion.Euler(rx, ry, stime);

		time = Mathf.Abs((stime - 180) / 180);
		sun.intensity = time * maxIntensity;

		sunColor = colorDay * time + colorNight * (1 - time);
		sun.color = sunColor;

		ambColor = colorAmbDay * time + colorAmbNight * (1 - time);
		RenderSettings.ambientLight = ambColor;
		if (skybox != null)
		{
			skybox.SetFloat("_Exposure", 0.2f + 0.8f * time);
			// Equals (1 minus cos of time times pi) over 2, easing from 0 at night to 1 at full
			// day.
			var exp = Mathf.Cos((time - 0.5f) * Mathf.PI - Mathf.PI / 2) / 2 + 0.5f;
			skybox.SetFloat("_Blend", exp);
		}
	}
}
