/*
 * Drives a UI fill bar from integer current and max values and can show text as current/max, a
 * rounded percentage or the raw current value. Update recomputes the fill every frame from pcur
 * and pmax, so direct changes to those fields also show.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour {
	public Color barColor = Color.white;
	public bool inPercent = true;
	public int pcur;
	public int pmax;
	public GameObject BarIndicator;
	public GameObject BarBack;
	public Image indicatorImage;
	public bool isCurrentAndMax;
	public Text textIndicator;

	public bool inverse;

	private float dx;

	private void Awake()
	{
		indicatorImage = BarIndicator.GetComponent<Image>();
		indicatorImage.color = barColor;
	}

	public void SetCurrent(int a)
	{
		// Clamped to pmax, so set the maximum first; SetMax does not re-clamp pcur.
		pcur = Mathf.Clamp(a, 0, pmax);
		dx = (float)pcur / pmax;
		dx = Mathf.Clamp01(dx);
		indicatorImage.fillAmount = dx;
	}

	public void SetMax(int a)
	{
		// Values of zero or below are ignored, and the previous maximum is kept.
		if(a > 0)pmax = a;
	}

	void Update()
	{
		dx = (float)pcur / pmax;
		dx = Mathf.Clamp01(dx);
		indicatorImage.fillAmount = dx;
		if (textIndicator != null)
		{
			if (isCurrentAndMax)
			{
				textIndicator.text = string.Format("{0}/{1}", pcur, pmax);
			}
			else if(inPercent)
			{
				// For example, 37 of 50 gives dx 0.74 and shows 74.
				textIndicator.text = Mathf.Round(dx * 100).ToString();
			}
			else
			{
				textIndicator.text = Mathf.Round(pcur).ToString();
			}
		}
	}
}
