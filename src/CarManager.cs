/*
 * Routes UI button input to the Player-tagged car and, in two-player scenes, also to the
 * Enemy-tagged car. The cars are looked up after a short Invoke delay of 0.1 or 0.2 seconds.
 */
using UnityEngine;

public class CarManager : MonoBehaviour
{
	private CarController player;
	private CarController enemy;

	void OnEnable(){
		// Scene 1 has a bot as the enemy, so only the player car is fetched there.
		if (Application.loadedLevel == 1)
			Invoke ("GetCCBlue",0.1f);
		else
		{
			Invoke("GetCCBlue",0.2f);
			Invoke("GetCCRed",0.2f);
		}
	}

	void GetCCBlue(){
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<CarController> ();
	}
	void GetCCRed(){
		enemy = GameObject.FindGameObjectWithTag ("Enemy").GetComponent<CarController> ();
	}

	public void Forward(bool b)
	{
		player.SetDxUp (b);
	}

	public void Backward(bool b)
	{
		player.SetDxDown (b);
	}

	public void Forward2p(bool b)
	{
		enemy.SetDxUp (b);
	}

	public void Backward2p(bool b)
	{
		enemy.SetDxDown (b);
	}
}
