/*
 * Spawns the gc prefab only when no GameController-tagged object exists yet.
 */
using UnityEngine;

public class InstController : MonoBehaviour {
	public GameObject gc;
	// Use this for initialization
	void OnEnable () {
		GameObject g = GameObject.FindGameObjectWithTag ("GameController");
		if (g == null)
						Instantiate (gc);
	}
	
}
