/*
 * Restores elka progress from PlayerPrefs and points the game's pointer and map marker at the elka
 * being filled. Each saved count, stored under "value_elka" plus the index, is replayed with
 * PushToy, and elkas with any toys are shown. The number of elkas holding 10 toys is used as the
 * index of the current one, so full elkas are taken to come first. UpdateTarget moves on once the
 * current elka reaches 10 toys.
 */
using UnityEngine;

public class ElkaController : MonoBehaviour 
{
	public Elka[] elkas;
	
	public int currentActiveElka;

	void Start()
	{
		currentActiveElka = 0;
	
		var christmasWorld = FindObjectOfType<ChristmasWorld>();
		elkas = christmasWorld.elkas;
		
		for (int i = 0; i < elkas.Length; i++)
		{							
			int c = PlayerPrefs.GetInt("value_elka"+i, 0);
			
			if (c == 10)
				currentActiveElka++;
			
			elkas[i].gameObject.SetActive(c > 0);
			
			for (int j = 0; j < c; j++)
			{				
				elkas[i].PushToy(false);
			}
		}

		// Min keeps the index in range, so when every elka is full the last one stays visible
		// while the pointer is cleared below.
		elkas[Mathf.Min(currentActiveElka, elkas.Length - 1)].gameObject.SetActive(true);
        // Set, important for the clock Invoke works
        if (currentActiveElka < elkas.Length)
        {
            GameController.Instance.pointer.SetTarget(elkas[currentActiveElka].transform);
            // Activate map target (is Invoked in gameController)
            if (elkas[currentActiveElka].GetComponent<MapaPoint>())
                elkas[currentActiveElka].GetComponent<MapaPoint>().type = MapPointHolder.MapPointType.Elka;
        }
        else
            GameController.Instance.pointer.SetTarget(null);
    }

	public void UpdateTarget()
	{
		if (elkas[currentActiveElka].currentToy == 10)
		{
			print("goto next elka");
			// Advances only while the index is below 3; otherwise the pointer target is cleared
			// and the index stays.
			if (currentActiveElka < 3)
			{
                // Deactivate map target (is Invoked in gameController)
                if (elkas[currentActiveElka].GetComponent<MapaPoint>())
                    elkas[currentActiveElka].GetComponent<MapaPoint>().type = MapPointHolder.MapPointType.Invisible;

                currentActiveElka++;
				elkas[currentActiveElka].gameObject.SetActive(true);

				GameController.Instance.pointer.target = elkas[currentActiveElka].transform;

                // Activate map target (is Invoked in gameController)
                if (elkas[currentActiveElka].GetComponent<MapaPoint>())
                    elkas[currentActiveElka].GetComponent<MapaPoint>().type = MapPointHolder.MapPointType.Elka;
            }
            else
				GameController.Instance.pointer.target = null;
				
		}
	}
}
