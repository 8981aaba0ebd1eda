using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so all tests stay in this one class and run one by one.
public class GameTests {
	/// <summary>
	/// Collects everything written to the console from the boot on, for asserts on logged lines
	/// such as instantiations, sounds and ads.
	/// </summary>
	StringWriter screen = new StringWriter();

	public GameTests() {
		Application.scene.Clear();
		Application.invokes.Clear();
		Application.quit = false;
		Time.timeScale = 1;
		// Nulls every non-public static field of LevelMusic, so what it held in an earlier test
		// does not carry over into this one's menu scene.
		foreach (FieldInfo f in typeof(LevelMusic).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
			f.SetValue(null, null);
		Console.SetOut(screen);
		Program.Boot();
	}

	static void Play(params string[] lines) {
		foreach (string line in lines)
			Program.Run(line);
	}

	/// <summary>
	/// Searches the whole scene list, inactive objects included, unlike GameObject.Find; First
	/// throws when the name is absent.
	/// </summary>
	static GameObject Named(string name) {
		return Application.scene.First(g => g.name == name);
	}

	static CarController Car(string name) {
		return Named(name).GetComponent<CarController>();
	}

	static GameController Game() {
		return Named("GameController").GetComponent<GameController>();
	}

	/// <summary>
	/// True when the i-th star under the given score row is active, that is, lit.
	/// </summary>
	static bool Star(string row, int i) {
		return Named(row).transform.GetChild(i).gameObject.activeSelf;
	}

	[Fact]
	public void MenuStartsWithMusic() {
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("Menu"));
		Assert.True(Named("Music").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void MatchAgainstTheBot() {
		// The wait after choosing a mode lets the new scene's scripts receive Start before any
		// button line is sent.
		Play("Menu AIPlayer", "wait 0.5", "Controls Forward true", "wait 0.5");
		Assert.Equal(1, Application.loadedLevel);
		// Find sees only active objects, so this checks that the level chosen by the level pref is
		// the one switched on.
		Assert.NotNull(GameObject.Find("Level" + PlayerPrefs.GetInt("level")));
		Assert.Single(Application.scene, g => g.tag == "Player");
		Assert.True(Car("EnemyCar").isBot);
		Assert.Equal(0, Game().playerScore + Game().enemyScore);
		Assert.Equal(25, Car("PlayerCar").speed);
		// Sending OnEnable to InstController again must still leave a single object tagged
		// GameController.
		Play("InstController OnEnable");
		Assert.Single(Application.scene, g => g.tag == "GameController");
	}

	[Fact]
	public void TwoPlayerMatch() {
		Play("Menu PlayerPlayer", "wait 0.5", "Controls Forward2p true", "Controls Backward true", "wait 0.5");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(25, Car("EnemyCar").speed);
		Assert.Equal(-25, Car("PlayerCar").speed);
	}

	[Fact]
	public void MenuExitQuits() {
		Play("Menu Exit");
		Assert.True(Application.quit);
	}

	[Fact]
	public void SpeedIsCappedAndDecays() {
		Play("Menu AIPlayer", "wait 0.5", "Controls Forward true", "wait 3");
		CarController car = Car("PlayerCar");
		Assert.Equal(100, car.speed);
		Assert.All(car.wheels, w => Assert.Equal(100, w.motor.motorSpeed));
		// 0.015625 seconds is exactly one 1/64 step, so the speed checked is after a single frame
		// of decay.
		Play("Controls Forward false", "wait 0.015625");
		Assert.Equal(90, car.speed, 3);
		Play("Controls Backward true", "wait 5");
		Assert.Equal(-100, car.speed);
	}

	[Fact]
	public void BotDrivesTowardThePlayer() {
		Play("Menu AIPlayer", "wait 0.5");
		Assert.True(Car("EnemyCar").speed < 0);
		// Putting the player at x 10, beyond the bot at x 5, must turn the bot's speed positive.
		Named("PlayerCar").transform.localPosition = new Vector3(10, 0, 0);
		Play("wait 1");
		Assert.True(Car("EnemyCar").speed > 0);
	}

	[Fact]
	public void TouchedHeadWinsTheRound() {
		Play("Menu AIPlayer", "wait 0.5", "EnemyHead OnTriggerEnter2D", "PlayerHead OnTriggerEnter2D");
		GameController game = Game();
		Assert.Equal(new[] { 1, 0 }, new[] { game.playerScore, game.enemyScore });
		Assert.Equal(1, PlayerPrefs.GetInt("player"));
		Assert.False(Named("Controls").activeSelf);
		Assert.True(Star("PlayerScore", 0));
		Assert.True(Named("RoundWin").activeSelf);
		foreach (string line in new[] { "instantiated StarBlinkPlayer", "instantiated EnemyHeadParticles", "GameController sound played" })
			Assert.Contains(line, screen.ToString());
		// The round restarts by loading a new scene four seconds after the touch: at 3.9 s the
		// GameController is still the same object, at 4.0 s it is a fresh one, and the lit star
		// persists.
		Play("wait 3.9");
		Assert.Same(game, Game());
		Play("wait 0.1");
		Assert.NotSame(game, Game());
		Assert.True(Star("PlayerScore", 0));
	}

	[Theory]
	[InlineData("Menu AIPlayer", "PlayerHead", 0, 1)]
	[InlineData("Menu PlayerPlayer", "PlayerHead", 0, 1)]
	[InlineData("Menu PlayerPlayer", "EnemyHead", 1, 0)]
	public void TheOtherSideScores(string menu, string head, int player, int enemy) {
		Play(menu, "wait 0.5", head + " OnTriggerEnter2D");
		Assert.Equal(new[] { player, enemy }, new[] { Game().playerScore, Game().enemyScore });
	}

	[Theory]
	[InlineData("EnemyHead", "PlayerWin", "PlayerScore")]
	[InlineData("PlayerHead", "EnemyWin", "EnemyScore")]
	public void FivePointsEndTheMatch(string head, string panel, string row) {
		Play("Menu AIPlayer");
		for (int i = 0; i < 5; i++)
			Play("wait 0.5", head + " OnTriggerEnter2D", "wait 4");
		GameController game = Game();
		Assert.True(Named(panel).activeSelf);
		Assert.True(Named("Pause").activeSelf);
		Assert.False(Named("Resume").activeSelf);
		Assert.All(Enumerable.Range(0, 5), i => Assert.True(Star(row, i)));
		// Ending the match clears both score prefs, and no restart follows even five seconds
		// later.
		Assert.Equal(0, PlayerPrefs.GetInt("player") + PlayerPrefs.GetInt("enemy"));
		Play("wait 5");
		Assert.Same(game, Game());
	}

	[Fact]
	public void PauseMenu() {
		Play("Menu AIPlayer", "wait 0.5", "EnemyHead OnTriggerEnter2D", "wait 4.5", "Pause TurnOnManually");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Named("Resume").activeSelf);
		Assert.False(Named("Controls").activeSelf);
		Play("Pause Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Named("Controls").activeSelf);
		Play("Pause Restart");
		Assert.Equal(0, Game().playerScore);
		Assert.False(Star("PlayerScore", 0));
		Play("Pause TurnOnManually", "Pause Back");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void MusicLivesAcrossScenes() {
		AudioSource music = Named("Music").GetComponent<AudioSource>();
		// Going back from the match leaves the kept Music paused, and only one Music object exists
		// though the menu scene builds a new one on each load.
		Play("Menu AIPlayer", "Pause Back");
		Assert.False(music.isPlaying);
		Assert.Single(Application.scene, g => g.name == "Music");
		Play("Menu PlayerPlayer");
		Assert.True(music.isPlaying);
	}

	// After the menu's three draws, seed 8 draws the 1 that shows an ad; seed 0 does not.
	[Theory]
	[InlineData(8, true)]
	[InlineData(0, false)]
	public void AdTwoSecondsAfterARound(int seed, bool shown) {
		UnityEngine.Random.InitState(seed);
		// At 1.9 seconds after the touch no ad has shown for either seed; the next 0.1 s reaches
		// two seconds.
		Play("Menu AIPlayer", "wait 0.5", "EnemyHead OnTriggerEnter2D", "wait 1.9");
		Assert.DoesNotContain("ad shown", screen.ToString());
		Play("wait 0.1");
		Assert.Equal(shown, screen.ToString().Contains("ad shown in defaultZone"));
	}
}
