/*
 * Sets up a match from the saved choices of level and blue and red car, and scores the round when
 * a car reports its death. EndRound takes effect once per scene load. It hides the controls,
 * awards a point, shows the round panel and spawns an effect at the loser's head, then saves the
 * scores. Once either side reaches 5 points the game ends; otherwise the scene reloads after 4
 * seconds with a random level. An ad may show 2 seconds after each round ends.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	private GameObject controls;
	public GameObject[] levels;
	public GameObject[] blueCars;
	public GameObject[] redCars;
	public GameObject player;
	public GameObject enemy;
	public GameObject info;
	public GameObject endGamePanel;
	public GameObject pausePanel;
	public Transform playerHead;
	public Transform enemyHead;
	public ParticleSystem ps;
	public ParticleSystem es;
	public int playerScore;
	public int enemyScore;
	private bool triggeredOnce;

	// Use this for initialization
	void OnEnable () {
		Instantiate (levels[PlayerPrefs.GetInt("level")]);
		player = Instantiate(blueCars[PlayerPrefs.GetInt("blueCar")]) as GameObject;
		enemy = Instantiate(redCars[PlayerPrefs.GetInt("redCar")]) as GameObject;
		// The last child of each car is taken as its head, and its position places the death
		// effect.
		playerHead = player.transform.GetChild (player.transform.childCount -1);
		enemyHead = enemy.transform.GetChild (enemy.transform.childCount -1);
		// Set true here so that the first EndRound call passes; that call clears it, so any later
		// death in the same scene is ignored.
		triggeredOnce = true;
		controls = GameObject.Find ("Controls");
		info = GameObject.Find ("Info");
		endGamePanel = GameObject.Find ("EndGamePanel");
		playerScore = PlayerPrefs.GetInt ("player");
		enemyScore = PlayerPrefs.GetInt ("enemy");
	}

	public void EndRound(bool isBot){
		if (triggeredOnce == false)
			return;
		triggeredOnce = false;
        controls.SetActive(false);
        Invoke("AdsHere", 2);
		// isBot true means the enemy lost, so the player scores and effect es appears at the
		// enemy's head.
		if (isBot) {
			playerScore++;
			info.GetComponent<ScoreManger>().AddPlayerScore();
			endGamePanel.GetComponent<EndGameManager>().EndRoundPlayerWin();
			Instantiate(es,enemyHead.position,Quaternion.identity);
				}
		else
		{
			enemyScore++;
			info.GetComponent<ScoreManger>().AddEnemyScore();
			endGamePanel.GetComponent<EndGameManager>().EndRoundEnemyWin();
			Instantiate(ps,playerHead.position,Quaternion.identity);
		}
		PlayerPrefs.SetInt("player",playerScore);
		PlayerPrefs.SetInt ("enemy",enemyScore);
		gameObject.GetComponent<AudioSource> ().Play ();
		// The enemy reaching 5 is checked first; a game end resets the saved scores to 0 and opens
		// the pause panel instead of reloading.
		if (enemyScore == 5) {
			endGamePanel.GetComponent<EndGameManager>().EndGameEnemyWin();
			pausePanel.SetActive(true);
			PlayerPrefs.SetInt("player",0);
			PlayerPrefs.SetInt("enemy",0);
		}
		else if(playerScore == 5)
		{
			endGamePanel.GetComponent<EndGameManager>().EndGamePlayerWin();
			pausePanel.SetActive(true);
			PlayerPrefs.SetInt("player",0);
			PlayerPrefs.SetInt("enemy",0);
		}
		else
			Invoke("ReloadLevel",4);
	}


	void AdsHere()
	{
		// The integer Random.Range excludes its maximum, so this picks from 0 to 4 and shows an ad
		// one time in five.
		if (Random.Range (0, 5) == 1) {
			Ads.ShowAd();
		}
	}
	void ReloadLevel(){
		// Picks level index 0, 1 or 2, which OnEnable then uses to index levels after the reload.
		PlayerPrefs.SetInt("level",  Random.Range(0,3));
		Application.LoadLevel (Application.loadedLevel);
	}
}
