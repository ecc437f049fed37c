using UnityEngine;

public class IntroAndSkip : MonoBehaviour 
{
	/// <summary>
	/// Объекты к прочтению(перед пропуском)
	/// </summary>
	public GameObject[] objectsToSkip;

	/// <summary>
	/// Текущая страница 
	/// </summary>
	public int currentPage;

	/// <summary>
	/// Для пропуска страниц 
	/// </summary>
	private float timerCurrent;
	
	/// <summary>
	/// Аниматор для работы слоя 
	/// </summary>
	public Animator animator;

	/// <summary>
	/// Контроллер порядка камер 
	/// </summary>
	public PlayIntro playIntro;

	/// <summary>
	/// Основной контроллер 
	/// </summary>
	public GameController gameController;
	
	/// <summary>
	/// для перехода на новую страницу (интервал), в сек 
	/// </summary>
	public float timeout = 4.0f;

	void Start () 
	{
		// With no pages the intro finishes at once and this object is switched off.
		if (objectsToSkip.Length == 0)
		{
			SkipCurrentWindow();
			gameObject.SetActive(false);
		}
		else
		{
			timerCurrent = timeout;
			if (animator == null) animator = GetComponent<Animator>();
			GameController.Instance.HideJOY();
		}
	}
	
	void Update () 
	{
		// Pages advance only while the animator is off; SetStart turns it off and shows the first
		// page.
		if (!animator.enabled)
		{
			if (timerCurrent > 0)
			{
				timerCurrent -= Time.deltaTime;
			}
			else if(currentPage < objectsToSkip.Length)
			{
				SkipCurrentWindow();
			}
			else
			{
				enabled = false;
			}
		}
	}

	public void SetStart()
	{
		animator.enabled = false;
		timerCurrent = timeout;
		if (objectsToSkip.Length > 0)
		{
			objectsToSkip[0].SetActive(true);
		}
		else
		{
			SkipCurrentWindow();
		}
	}

	/// <summary>
	/// переход на следующий объект или на конец
	/// </summary>
	public void SkipCurrentWindow()
	{
		// The last page ends the intro. currentPage then passes the array length, and the timer
		// stays expired, so the next Update disables this component.
		if (currentPage >= objectsToSkip.Length-1)
		{
			print(PlayerPrefs.GetInt("tutor_"));
			// выключить при начале
			if (PlayerPrefs.GetInt("tutor_", 0) == 1)
			{
				GameController.Instance.ShowJOY();
			}
			playIntro.FinishCamera();
			gameController.SwitchIntro(true);
			gameController.OpenTutor();
			currentPage++;
		}
		else
		{
			objectsToSkip[currentPage].SetActive(false);
			objectsToSkip[currentPage+1].SetActive(true);
			currentPage++;
			timerCurrent = timeout;
		}
	}
}
