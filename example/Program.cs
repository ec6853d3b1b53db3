using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. It loads scene 0, then reads commands from standard input,
/// one a line, and runs the frames they take.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Load(0);

		string line;
		while ((line = Console.ReadLine()) != null && Execute(line))
		{
		}
	}

	/// <summary>
	/// Runs one command; false once the program should stop.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int count = words.Length > 1 && int.TryParse(words[1], out int number) ? number : 1;

		switch (words.Length == 0 ? "" : words[0])
		{
			case "":
				break;
			case "tap":
				Tap(words.Length > 1 ? words[1] : "");
				break;
			case "left":
				Hold(KeyCode.LeftArrow, count);
				break;
			case "right":
				Hold(KeyCode.RightArrow, count);
				break;
			case "escape":
				Hold(KeyCode.Escape, 1);
				break;
			case "wait":
				Frames(count);
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("commands: tap NAME, left N, right N, escape, wait N, show, quit");
				break;
		}

		return Engine.running;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && Engine.running; i++)
			Engine.Step();
	}

	static void Hold(KeyCode key, int frames)
	{
		Input.keysHeld.Add(key);
		Frames(frames);
		Input.keysHeld.Remove(key);
	}

	/// <summary>
	/// Touch down, then up, over the object of that name.
	/// </summary>
	static void Tap(string name)
	{
		for (int frame = 0; frame < 2; frame++)
		{
			GameObject target = Engine.objects.Find(gameObject => gameObject.name == name && gameObject.activeInHierarchy);

			if (target == null)
			{
				Console.WriteLine("no active object named " + name);
				return;
			}

			Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
			Input.mouseHeld = frame == 0;
			Frames(1);
		}
	}

	/// <summary>
	/// The scene index, each text that shows, and in a run the ship's angle and each active
	/// obstacle's z and turn.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("scene " + Engine.scene);

		foreach (GameObject gameObject in Engine.objects)
		{
			TextMesh textMesh = gameObject.GetComponent<TextMesh>();
			if (textMesh != null && textMesh.text != "" && gameObject.activeInHierarchy && gameObject.transform.localScale.x > 0.5f)
				Console.WriteLine(Path(gameObject.transform) + ": " + textMesh.text);
		}

		Game game = Engine.objects.Select(gameObject => gameObject.GetComponent<Game>()).FirstOrDefault(found => found != null);
		if (game == null)
			return;

		Console.WriteLine("ship: z {0:0.0}, angle {1:0.0}", game.player.transform.position.z, Angle(game.playerContainer.transform.eulerAngles.z));

		Transform obstacles = game.obstacleContainer.transform;
		foreach (Obstacle obstacle in Enumerable.Range(0, obstacles.childCount).Select(i => obstacles.GetChild(i).GetComponent<Obstacle>())
			.Where(obstacle => obstacle.gameObject.activeInHierarchy).OrderBy(obstacle => obstacle.transform.position.z))
			Console.WriteLine("{0}: z {1:0.0}, turn {2:0.0}", obstacle.type, obstacle.transform.position.z, Angle(obstacle.anglesTarget.x));
	}

	static string Path(Transform transform)
	{
		return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
	}

	static float Angle(float angle)
	{
		return (angle % 360f + 360f) % 360f;
	}
}
