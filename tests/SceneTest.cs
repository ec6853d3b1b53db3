using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is static: each test starts signed in, with no input, no boards and a
/// PlayerPrefs file of its own, and runs scenes as the example builds them.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		PlayerPrefs.path = Path.GetTempFileName();
		Scenes.Register();
		Engine.running = true;
		Input.mouseHeld = false;
		Input.keysHeld.Clear();
		Social.boards.Clear();
		Social.localUser.refuseSignIn = false;
		Social.localUser.Authenticate(success => { });
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Execute(command);
	}

	protected static T Find<T>() where T : class
	{
		return Engine.objects.Select(gameObject => gameObject.GetComponent<T>()).First(found => found != null);
	}

	/// <summary>
	/// The text at that path, or null where it does not show.
	/// </summary>
	protected static string Text(string path)
	{
		string[] names = path.Split('/');
		Transform transform = Engine.objects.First(gameObject => gameObject.name == names[0]).transform;
		foreach (string name in names.Skip(1))
			transform = transform.Find(name);
		return transform.gameObject.activeInHierarchy ? transform.GetComponent<TextMesh>().text : null;
	}

	/// <summary>
	/// What the program prints while the commands run.
	/// </summary>
	protected static string Printed(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			Run(commands);
		}
		finally
		{
			Console.SetOut(console);
		}
		return writer.ToString();
	}
}
