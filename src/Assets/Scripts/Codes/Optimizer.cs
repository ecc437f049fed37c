/*
 * Shows or hides tagged objects by their horizontal distance from this object, checking a few each
 * frame in rotation.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour {

	public float dist ;
	public int steps;
	public string hidedTag;

	int x;
	float d ;
	float dx ;
	float dy;

	GameObject[] gos;

	void Start () {

		gos = GameObject.FindGameObjectsWithTag (hidedTag);
	}

	void Update () {

		if (gos.Length == 0)
			return;
			// Because x persists between frames, each frame checks the next steps objects and
			// wraps around.
			for (int i = 0; i < steps; i++) {

					x++;
					if (x >= gos.Length)
							x = 0;
					if (gos [x] != null) {
							if (gos [x].layer == 17 || gos [x].layer == 4)
									continue;
							dx = transform.position.x - gos [x].transform.position.x;
							dy = transform.position.z - gos [x].transform.position.z;
							// The distance is squared, so with dist 100 an object 6 across and 8
							// ahead hides.
							d = dx * dx + dy * dy;
							if (d < dist) {
									if (!gos [x].activeSelf)
											gos [x].SetActive (true);
							} else if (gos [x].activeSelf)
									gos [x].SetActive (false);
					}

			}
			
	}
}
