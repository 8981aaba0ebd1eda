/*
 * Shows each side's score as a row of marker objects, with one marker turned on per point.
 * OnEnable collects the markers from the second and third children, sizing both rows by the child
 * count of PlayerScore. It then restores the saved scores from PlayerPrefs. GameController calls
 * AddPlayerScore or AddEnemyScore at each round end to light the next marker and play a star
 * effect.
 */
using UnityEngine;

public class ScoreManger : MonoBehaviour {
	public ParticleSystem starBlinkPlayer;
	public ParticleSystem starBlinkEnemy;
	GameObject[] player;
	GameObject[] enemy;
	int count;
	// Use this for initialization
	void OnEnable () {
		count = transform.FindChild ("PlayerScore").childCount;

		player = new GameObject[count];
		enemy = new GameObject[count];

		for (int i =0; i < count; i++) {
			player[i] = transform.GetChild(1).GetChild(i).gameObject;
		}
		for (int i =0; i < count; i++) {
			enemy[i] = transform.GetChild(2).GetChild(i).gameObject;
		}

		int playerScore = PlayerPrefs.GetInt ("player");
		int enemyScore = PlayerPrefs.GetInt ("enemy");

		SetScore (playerScore,enemyScore);
	}

	public void SetScore(int pScore,int eScore)
	{

		// Only turns markers on; markers past the score keep whatever state the scene gave them.
		for (int i = 0; i < pScore; i++) {
			player[i].SetActive(true);
				}
		for (int i = 0; i < eScore; i++) {
			enemy[i].SetActive(true);
		}
	}

	public void AddPlayerScore()
	{
		// Lights the first inactive marker and spawns the effect; if every marker is already
		// active, nothing happens.
		for (int i = 0; i < count; i++)
			if(player[i].activeSelf == false)
			{
				player[i].SetActive(true);
				Instantiate(starBlinkPlayer);
				return;
			}
	}

	public void AddEnemyScore()
	{
		for (int i = 0; i < count; i++)
			if(enemy[i].activeSelf == false)
			{
				enemy[i].SetActive(true);
				Instantiate(starBlinkEnemy);
				return;
			}
	}

}
