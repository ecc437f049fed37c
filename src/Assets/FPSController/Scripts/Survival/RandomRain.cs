/*
 * Flips the Rain component and both particle emissions after a random interval: 20 to 60 seconds
 * of rain, then 60 to 240 seconds dry.
 */
using UnityEngine;

public class RandomRain : MonoBehaviour 
{
	public float timer = 60;
	float t;

	Rain rain;
	
	void Awake()
	{
		rain = GetComponent<Rain>();
	}
	// Update is called once per frame
	void Update () 
	{
		t += Time.deltaTime;
		if (t > timer)
		{
			t = 0;
			rain.on = !rain.on;
			rain.prain.enableEmission = rain.prain2.enableEmission = rain.on;
			if (rain.on)
				timer = Random.Range(20f, 60f);
			else
				timer = Random.Range(60f, 240f);
		}
	}
}
