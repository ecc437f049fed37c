/*
 * After each random interval between the min and max change times, shifts the particle system's
 * maximum emission rate; the tiny starting timer triggers the first change almost immediately.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class WeatherController : MonoBehaviour 
{
	ParticleSystem ps;
	float timer;

	public float minChangeTime = 30;
	public float maxChangeTime = 240;
	void Start () 
	{
		ps = GetComponent<ParticleSystem>();
		timer = 0.001f;
	}
	
	void Update () 
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			if (timer < 0)
			{
				timer = Random.Range(minChangeTime, maxChangeTime);
				var emm = ps.emission;
				var rate = emm.rate;
				var max = rate.constantMax;

				// The int Range gives -80 to 79; for example, 150 plus 70 clamps to 200.
				max = Mathf.Clamp(max + Random.Range(-80, 80), 0, 200);

				rate.constantMax = max;
				emm.rate = rate;

				print("change Weather to "+max);
			}
		}
	}
}
