using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The engine's part of the game: builds each scene in code from the scripts, runs frames and takes the
// player's buttons and head contacts as typed lines.
public static class Program {

	static void Main() {
		Boot();
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Boot() {
		Application.scenes = new Func<GameObject[]>[] { MenuScene, () => Match(true), () => Match(false) };
		Application.Load(0);
	}

	// "<object> <method> [true|false]", "wait <seconds>" or "show <object>".
	public static void Run(string line) {
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length < 2)
			return;
		string name = w[0] == "show" ? w[1] : w[0];
		GameObject g = Application.scene.FirstOrDefault(o => o.name == name);
		// As in the engine, a script's exception is logged and the game goes on.
		try {
			if (w[0] == "wait")
				Application.Run(float.Parse(w[1]));
			else if (g == null)
				Console.WriteLine(name + " is not in the scene");
			else
				foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>())
					if (w[0] == "show")
						foreach (FieldInfo f in m.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
							Console.WriteLine(name + "." + f.Name + " = " + f.GetValue(m));
					else
						m.Send(w[1], w.Skip(2).Select(s => (object)bool.Parse(s)).ToArray());
		} catch (Exception e) {
			Console.WriteLine(e.GetBaseException().Message);
		}
	}

	static GameObject New(string name, GameObject parent, params Type[] scripts) {
		GameObject g = new GameObject(name, scripts);
		if (parent != null)
			g.transform.SetParent(parent.transform);
		return g;
	}

	static GameObject[] MenuScene() {
		return new[] { New("Menu", null, typeof(Menu)), New("Music", null, typeof(AudioSource), typeof(LevelMusic)) };
	}

	// Scenes 1 (against the bot) and 2 (two players); the objects are named and ordered as the scripts look them up.
	static GameObject[] Match(bool bot) {
		GameObject controls = New("Controls", null, typeof(CarManager));
		GameObject info = New("Info", null, typeof(ScoreManger));
		New("Title", info);
		foreach (string row in new[] { "PlayerScore", "EnemyScore" }) {
			GameObject r = New(row, info);
			for (int i = 0; i < 5; i++)
				New("Star", r).SetActive(false);
		}
		ScoreManger score = info.GetComponent<ScoreManger>();
		score.starBlinkPlayer = Particles("StarBlinkPlayer");
		score.starBlinkEnemy = Particles("StarBlinkEnemy");
		GameObject end = New("EndGamePanel", null, typeof(EndGameManager));
		foreach (string n in new[] { "RoundWin", "RoundFail", "PlayerWin", "EnemyWin" })
			New(n, end).SetActive(false);
		GameObject pause = New("Pause", null, typeof(Pause));
		New("Resume", pause);
		pause.GetComponent<Pause>().controls = controls;
		pause.SetActive(false);

		GameObject gc = New("GameController", null, typeof(AudioSource), typeof(GameController));
		gc.tag = "GameController";
		GameController c = gc.GetComponent<GameController>();
		c.levels = new GameObject[3];
		c.blueCars = new GameObject[3];
		c.redCars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			c.levels[i] = New("Level" + i, null);
			c.blueCars[i] = Car("Player", -5, false);
			c.redCars[i] = Car("Enemy", 5, bot);
		}
		c.pausePanel = pause;
		c.ps = Particles("PlayerHeadParticles");
		c.es = Particles("EnemyHeadParticles");
		GameObject inst = New("InstController", null, typeof(InstController));
		inst.GetComponent<InstController>().gc = gc;
		return new[] { controls, info, end, pause, inst };
	}

	// A blue car is tagged Player, a red one Enemy; its head is the last child.
	static GameObject Car(string side, float x, bool bot) {
		GameObject car = New(side + "Car", null, typeof(Rigidbody2D), typeof(WheelJoint2D), typeof(WheelJoint2D), typeof(CarController));
		car.tag = side;
		car.transform.localPosition = new Vector3(x, 0, 0);
		CarController cc = car.GetComponent<CarController>();
		cc.wheels = car.comps.OfType<WheelJoint2D>().ToArray();
		cc.maxSpeed = 100;
		cc.speedUp = 50;
		cc.isBot = bot;
		New("COM", car).transform.localPosition = new Vector3(0, -0.5f, 0);
		New(side + "Head", car, typeof(Head)).transform.localPosition = new Vector3(0, 1, 0);
		return car;
	}

	static ParticleSystem Particles(string name) {
		return New(name, null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
	}
}
