/*
 * Menu buttons: both game modes pick random car and level indices from 0 to 2, reset the saved
 * scores and load a scene, scene 1 against the AI or scene 2 for two players; Exit quits the
 * application.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	public void AIPlayer()
	{
		PlayerPrefs.SetInt ("blueCar", Random.Range (0, 3));
		PlayerPrefs.SetInt ("redCar", Random.Range (0, 3));
		PlayerPrefs.SetInt ("level", Random.Range (0, 3));
		PlayerPrefs.SetInt ("player", 0);
		PlayerPrefs.SetInt ("enemy", 0);
		// Scene 1 is the scene that CarController and CarManager treat as the AI mode.
		Application.LoadLevel (1);
	}

	public void PlayerPlayer()
	{
		PlayerPrefs.SetInt ("blueCar", Random.Range (0, 3));
		PlayerPrefs.SetInt ("redCar", Random.Range (0, 3));
		PlayerPrefs.SetInt ("level", Random.Range (0, 3));
		PlayerPrefs.SetInt ("player", 0);
		PlayerPrefs.SetInt ("enemy", 0);
		Application.LoadLevel (2);
	}

	public void Exit()
	{
		Application.Quit ();
	}
}
