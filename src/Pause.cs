/*
 * Pause panel: enabling it hides the controls and its first child, and TurnOnManually freezes time
 * and shows that child. Resume, Back and Restart each set timeScale back to 1, and so does
 * disabling the panel.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
	public GameObject controls;

	void OnEnable()
	{
        controls.SetActive(false);
        transform.GetChild (0).gameObject.SetActive (false);
	}
	void OnDisable()
	{
		Time.timeScale = 1;
	}

	public void TurnOnManually()
	{
		Time.timeScale = 0;
		// SetActive(true) runs OnEnable, which hides child 0, so the child must be shown after
		// this line.
		gameObject.SetActive (true);
		transform.GetChild (0).gameObject.SetActive (true);
	}
	
	public void Resume()
	{
        controls.SetActive(true);
        gameObject.SetActive (false);
		Time.timeScale = 1;
	}
	
	public void Back()
	{
		Time.timeScale = 1;
		Application.LoadLevel (0);
	}
	
	public void Restart()
	{
		// Zeroing the saved scores makes the reloaded scene start a new game instead of continuing
		// the match.
		PlayerPrefs.SetInt("player", 0);
		PlayerPrefs.SetInt("enemy", 0);
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}
}
