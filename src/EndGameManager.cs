/*
 * Shows one of four result panels, which are this object's first four children in order: round
 * win, round loss, game won by the player and game won by the enemy. GameController calls these
 * methods, and nothing here hides the panels again.
 */
using UnityEngine;

public class EndGameManager : MonoBehaviour {

	private GameObject RoundWin;
	private GameObject RoundFail;
	private GameObject PlayerWin;
	private GameObject EnemyWin;

	void OnEnable()
	{
		RoundWin = transform.GetChild (0).gameObject;
		RoundFail = transform.GetChild (1).gameObject;
		PlayerWin = transform.GetChild (2).gameObject;
		EnemyWin = transform.GetChild (3).gameObject;
	}

	public void EndRoundPlayerWin()
	{
		RoundWin.SetActive (true);
	}
	
	public void EndRoundEnemyWin()
	{
		RoundFail.SetActive (true);
	}
	
	public void EndGamePlayerWin()
	{
		PlayerWin.SetActive (true);
	}
	
	public void EndGameEnemyWin()
	{
		EnemyWin.SetActive (true);
    }
}
