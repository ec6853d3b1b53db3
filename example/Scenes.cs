using System;
using UnityEngine;

/// <summary>
/// Builds each scene's objects, components and named children, as the engine loads a scene: 0 the
/// main menu, 1 a run of either mode, 2 settings, 3 credits, 4 the line-chaser menu. Each object
/// that a script's field holds is named after that field.
/// </summary>
public static class Scenes
{
	static readonly Color background = new Color(50f / 255f, 50f / 255f, 50f / 255f);

	public static void Register()
	{
		Action[] builders = { MainMenu, Run, SettingsMenu, Credits, LineChaserMenu };

		for (int i = 0; i < builders.Length; i++)
		{
			int index = i;
			Engine.Register(index, () =>
			{
				Console.WriteLine("scene " + index);
				builders[index]();
			});
		}
	}

	static void MainMenu()
	{
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.shakyCam = MainCamera(null, -20);
		menu.musicAudioSource = new GameObject("musicAudioSource").AddComponent<AudioSource>();
		menu.titleText = Text("titleText", null, 0, 6.5f, "main menu");
		menu.gates = new Obstacle[4];

		for (int i = 0; i < menu.gates.Length; i++)
		{
			GameObject gate = Make("gate" + i, null, 0, 6.5f, 2 + i);
			gate.AddComponent<MeshRenderer>();
			menu.gates[i] = gate.AddComponent<Obstacle>();
		}

		menu.playButton = Button("playButton", 0, 2, 4, 4, "Title", "play");
		menu.lineChaserButton = Button("lineChaserButton", 0, -2.5f, 8, 2, "Text", "line chaser");
		menu.settingsButton = Button("settingsButton", 3.5f, -7.5f, 2, 2, "Title", "settings");
		menu.bestContainer = Scores("bestContainer", -2.5f, -5.5f, "best");
		menu.lastContainer = Scores("lastContainer", 2.5f, -5.5f, "last");
	}

	static void SettingsMenu()
	{
		Settings settings = new GameObject("Settings").AddComponent<Settings>();
		settings.shakyCam = MainCamera(null, -20);
		settings.musicAudioSource = new GameObject("musicAudioSource").AddComponent<AudioSource>();
		settings.soundButton = Button("soundButton", 0, 4, 6, 2.5f, "Title", "sound");
		settings.scoresButton = Button("scoresButton", 0, 0, 6, 2.5f, "Title", "scores");
		settings.creditsButton = Button("creditsButton", 0, -4, 6, 2.5f, "Title", "credits");
		settings.quitButton = Button("quitButton", -3.5f, -7.5f, 2, 2, "Title", "back");
	}

	/// <summary>
	/// No script runs here: a camera and a line of text.
	/// </summary>
	static void Credits()
	{
		MainCamera(null, -20);
		Text("creditsText", null, 0, 0, "thanks for playing");
	}

	static void LineChaserMenu()
	{
		Linechaser linechaser = new GameObject("Linechaser").AddComponent<Linechaser>();
		linechaser.shakyCam = MainCamera(null, -20);
		linechaser.musicAudioSource = new GameObject("musicAudioSource").AddComponent<AudioSource>();
		linechaser.titleText = Text("titleText", null, 0, 6.5f, "line chaser");
		linechaser.lineContainerOne = Line("lineContainerOne", 3);
		linechaser.lineContainerTwo = Line("lineContainerTwo", 3);
		linechaser.playButton = Button("playButton", 0, 1, 4, 4, "Title", "play");
		linechaser.backButton = Button("backButton", -3.5f, -7.5f, 2, 2, "Title", "back");
		linechaser.bestContainer = Scores("bestContainer", -2.5f, -4.5f, "best");
		linechaser.lastContainer = Scores("lastContainer", 2.5f, -4.5f, "last");
	}

	/// <summary>
	/// A run: the camera sits inside playerContainer, so it follows the ship, which sits off the
	/// tube's axis inside player. The obstacle and background templates stay inactive and outside
	/// the containers.
	/// </summary>
	static void Run()
	{
		Game game = new GameObject("Game").AddComponent<Game>();
		game.playerContainer = new GameObject("playerContainer");
		game.shakyCam = MainCamera(game.playerContainer.transform, -8);

		game.player = Make("player", game.playerContainer.transform, -2, 0, 0).AddComponent<Player>();
		game.player.gameObject.AddComponent<Rigidbody>();
		game.player.ship = Make("ship", game.player.transform, 0, 0, 0);
		game.player.ship.AddComponent<MeshRenderer>();
		game.player.ship.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
		game.player.trail = Make("trail", game.player.transform, 0, 0, -0.5f).AddComponent<TrailRenderer>();

		game.obstacleContainer = new GameObject("obstacleContainer");
		game.backgroundContainer = new GameObject("backgroundContainer");
		game.lineContainer = Line("lineContainer", 2);
		game.lineContainerTwo = Line("lineContainerTwo", 2);

		game.scoreContainer = Make("scoreContainer", null, 0, 0.8f, 0).AddComponent<Score>();
		Score score = game.scoreContainer;
		score.levelContainer = Make("levelContainer", score.transform, -0.3f, 0, 0);
		score.levelTitle = Text("levelTitle", score.levelContainer.transform, 0, 0.15f, "level");
		score.levelTextOne = Text("levelTextOne", score.levelContainer.transform, 0, 0, "1");
		score.levelTextTwo = Text("levelTextTwo", score.levelContainer.transform, 0, 0, "");
		score.gatesContainer = Make("gatesContainer", score.transform, 0.3f, 0, 0);
		score.gatesTitle = Text("gatesTitle", score.gatesContainer.transform, 0, 0.15f, "gates");
		score.gatesTextOne = Text("gatesTextOne", score.gatesContainer.transform, 0, 0, "");
		score.gatesTextTwo = Text("gatesTextTwo", score.gatesContainer.transform, 0, 0, "");

		game.tutorialContainer = Make("tutorialContainer", null, 0, -0.8f, 0).AddComponent<Tutorial>();
		game.tutorialContainer.leftHint = Text("leftHint", game.tutorialContainer.transform, -0.4f, 0, "hold left");
		game.tutorialContainer.rightHint = Text("rightHint", game.tutorialContainer.transform, 0.4f, 0, "hold right");

		// A gate's ring leaves one opening of 60 degrees; a helix segment covers half the ring.
		game.gatePrefab = Obstacle("gatePrefab", new[] { 0, 1, 4, 5, 6, 7, 8, 9, 10, 11 });
		game.helixPrefab = Obstacle("helixPrefab", new[] { 6, 7, 8, 9, 10, 11 });

		GameObject backgroundPrefab = new GameObject("backgroundPrefab");
		backgroundPrefab.SetActive(false);
		backgroundPrefab.AddComponent<Background>();
		backgroundPrefab.AddComponent<MeshRenderer>().material.color = new Color(0.3f, 0.2f, 0.4f);
		game.backgroundPrefab = backgroundPrefab.AddComponent<ReusablePrefab>();

		game.musicAudioSource = new GameObject("musicAudioSource").AddComponent<AudioSource>();
		game.musicAudioSource.gameObject.AddComponent<AudioLowPassFilter>();
		game.helixAudioSource = new GameObject("helixAudioSource").AddComponent<AudioSource>();
	}

	/// <summary>
	/// An obstacle template, turned (x, -90, -90) as Game turns obstacles, so that its turn x turns
	/// it about the z axis. Its ring of twelve 30 degree blocks lies in its local x-z plane at the
	/// ship's radius; block k is centred at 15 + 30k degrees from local x toward local z, and the
	/// opening centred at 90 degrees faces the ship when the ship's angle equals the turn.
	/// </summary>
	static ReusablePrefab Obstacle(string name, int[] blocks)
	{
		GameObject obstacle = new GameObject(name);
		obstacle.SetActive(false);
		obstacle.transform.localEulerAngles = new Vector3(0, -90, -90);
		obstacle.AddComponent<Obstacle>();
		obstacle.AddComponent<MeshRenderer>().material.color = new Color(0.9f, 0.3f, 0.3f);

		foreach (int block in blocks)
		{
			float angle = 15 + 30 * block;
			float radians = angle * Mathf.Deg2Rad;
			GameObject collider = Make("Block", obstacle.transform, 2 * MathF.Cos(radians), 0, 2 * MathF.Sin(radians));
			collider.transform.localEulerAngles = new Vector3(0, -angle, 0);
			collider.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.4f, 1.05f);
		}

		return obstacle.AddComponent<ReusablePrefab>();
	}

	static ShakyCam MainCamera(Transform parent, float z)
	{
		GameObject camera = Make("shakyCam", parent, 0, 0, z);
		camera.AddComponent<Camera>().backgroundColor = background;
		return camera.AddComponent<ShakyCam>();
	}

	/// <summary>
	/// A line container, with "Line" at the given radius holding "Ship" and "Trail".
	/// </summary>
	static GameObject Line(string name, float radius)
	{
		GameObject container = new GameObject(name);
		GameObject line = Make("Line", container.transform, -radius, 0, 0);
		Make("Ship", line.transform, 0, 0, 0).AddComponent<MeshRenderer>();
		Make("Trail", line.transform, 0, 0, -0.5f).AddComponent<TrailRenderer>();
		return container;
	}

	static GameObject Scores(string name, float x, float y, string title)
	{
		GameObject container = Make(name, null, x, y, 0);
		Text("Title", container.transform, 0, 0.5f, title);
		Text("Score", container.transform, 0, -0.5f, "");
		return container;
	}

	/// <summary>
	/// A sprite of the given size with a text child, as the touch test needs a renderer on each.
	/// </summary>
	static GameObject Button(string name, float x, float y, float width, float height, string textName, string text)
	{
		GameObject button = Make(name, null, x, y, 0);
		button.AddComponent<SpriteRenderer>().size = new Vector3(width, height, 0);
		Text(textName, button.transform, 0, 0, text);
		return button;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		GameObject gameObject = Make(name, parent, x, y, 0);
		gameObject.AddComponent<MeshRenderer>().size = new Vector3(0.5f, 0.5f, 0);
		TextMesh textMesh = gameObject.AddComponent<TextMesh>();
		textMesh.text = text;
		return textMesh;
	}

	static GameObject Make(string name, Transform parent, float x, float y, float z)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.localPosition = new Vector3(x, y, z);
		return gameObject;
	}
}
