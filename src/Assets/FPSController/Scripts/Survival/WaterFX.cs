/*
 * Applies penalties and swaps audio while the tracked transform is below height zero. If the
 * FPSController rigidbody uses gravity, energy drains by 10 per second and, once energy is
 * negative, health drains by 7 per second. Step and water sounds swap volume only when they sit
 * exactly at 0 or 1.
 */
using UnityEngine;

public class WaterFX : MonoBehaviour {
	public Animator anim;
	public Transform tr;
	PlayerData pld;
    Rigidbody rb;

    public AudioSource sndWaterFX;
    public AudioSource sndSteps;

	float th;

    public AudioSource sndDamage;

	void Awake()
	{
        rb = GameObject.Find("FPSController").GetComponent<Rigidbody>();
        pld = GameObject.Find("GameController").GetComponent<PlayerData>();
	}

	// Update is called once per frame
	void Update () 
	{
		th += Time.deltaTime;
		if (th > 1)
		{
			th = 0;
		}
		if (tr.position.y < 0)
		{
            if (rb.useGravity)
            {
                pld.energyCurrent -= 10 * Time.deltaTime;
                if (pld.energyCurrent < 0)
                {
                    pld.healthCurrent -= 7 * Time.deltaTime;

                    // th resets to exactly zero once it passes one second, so the red fade and
                    // damage sound fire about once per second, on that reset frame.
                    if (th == 0)
                    {
                        GameController.Instance.simpleFader.StartFade(Color.red, 1, 1);
                        sndDamage.Play();
                    }
                }

            }

            if (sndWaterFX.volume == 0)
            {
                sndWaterFX.volume = 1;
            }
            if (sndSteps.volume == 1)
            {
                sndSteps.volume = 0;
            }
        }
		else
		{
			if (sndWaterFX.volume == 1)
            {
                sndWaterFX.volume = 0;
            }
            if (sndSteps.volume == 0)
            {
                sndSteps.volume = 1;
            }
        }
	}
}
