/*
 * Switches the scene between underwater and above-water presentation when this camera's height
 * crosses the WaterUp object's height. The isUnder flag makes each switch run once per crossing
 * rather than every frame. Going under shortens the far plane, applies close fog and a solid clear
 * colour, starts water audio and oxygen bars, stops ambient sounds, and optionally enables bloom
 * and blur; surfacing reverses all of it. Rain reads isUnder to hide its particles.
 */
using UnityEngine;

public class UnderwaterCamera : MonoBehaviour 
{
    public GameObject[] barOxygenObjects;
    public Color fogColorUnder;
    public Color fogColorOver;
    public bool isUnder = false;
    public GameObject WaterUp;
    public GameObject WaterDown;
    public AudioClip splash;
    public AudioSource seagull;
    public AudioSource[] waterBreeze;

    public GameObject underwaterobject;
    public bool NeedEffects = false;

    Camera cam;
    AudioSource waterSound;

    // Use this for initialization
    void Start () 
    {   waterSound = GetComponent<AudioSource>();
        // cam is looked up only when unset, and it must be found before Update sets its
        // clearFlags.
        if (cam == null)
        {
            cam = GetComponent<Camera>();
        }

        if (underwaterobject != null)
            underwaterobject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Equality counts as under, so a camera exactly at the water height switches to the
        // underwater state.
        if (this.transform.position.y <= WaterUp.transform.position.y && isUnder == false)
        {
            if (underwaterobject != null)
                underwaterobject.SetActive(true);

            // The far plane drops to 25 while the fog ends at 20, so geometry just past full fog
            // is clipped.
            Camera.main.far = 25;
            WaterDown.SetActive(true);
            RenderSettings.fogColor = fogColorUnder;
            RenderSettings.fogStartDistance = 0;
            RenderSettings.fogEndDistance = 20;
            cam.clearFlags = CameraClearFlags.Color;
            isUnder = true;
            waterSound.Play();
            waterSound.PlayOneShot(splash, 0.6f);
            foreach (var Bar in barOxygenObjects)
            {
                Bar.SetActive(true);
            }

            foreach (var source in waterBreeze)
            {
                source.Stop();
            }

            seagull.Stop();

            if (NeedEffects)
            {
                GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = true;
                GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
            }

        }

        if (this.transform.position.y > WaterUp.transform.position.y && isUnder == true)
        {
            if (underwaterobject != null)
                underwaterobject.SetActive(false);

            Camera.main.far = 85;
            WaterDown.SetActive(false);
            RenderSettings.fogColor = fogColorOver;
            RenderSettings.fogStartDistance = 60;
            RenderSettings.fogEndDistance = 90;
            cam.clearFlags = CameraClearFlags.Skybox;
            isUnder = false;
            waterSound.Stop();
            // Surfacing plays the splash at half the entering volume: 0.3 against 0.6.
            waterSound.PlayOneShot(splash, 0.3f);
            foreach (var Bar in barOxygenObjects)
            {
                Bar.SetActive(false);
            }

            foreach (var source in waterBreeze)
            {
                source.Play();
            }

            seagull.Play();

            if (NeedEffects)
            {
                GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized>().enabled = false;
                GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;
            }
        }
	
	}
}
