// Stands in for the engine (Unity): the frame loop that a host steps, scenes, time, input, the
// screen, saved prefs, resources, collisions and the sign-in and leaderboard service. It is not the
// engine: it runs the game's scripts as the engine would, and draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The host registers a builder for each scene index, loads the first scene and steps the frames.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// Every object of the loaded scene, in the order of creation.
		/// </summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static int scene = -1;
		/// <summary>
		/// Application.Quit makes it false.
		/// </summary>
		public static bool running = true;
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static AsyncOperation loading;
		static readonly List<(MonoBehaviour behaviour, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static HashSet<(Rigidbody, BoxCollider)> touching = new HashSet<(Rigidbody, BoxCollider)>();

		public static void Register(int index, Action build)
		{
			builders[index] = build;
		}

		/// <summary>
		/// Drops the current scene's objects and builds the scene of that index.
		/// </summary>
		public static void Load(int index)
		{
			objects.Clear();
			destroyed.Clear();
			invokes.Clear();
			coroutines.Clear();
			started.Clear();
			touching.Clear();
			loading = null;
			scene = index;
			builders[index]();
		}

		/// <summary>
		/// One frame: Start once before the first Update, Update, coroutines and due Invoke calls,
		/// LateUpdate, collisions, audio time, destruction, then a scene that may activate.
		/// </summary>
		public static void Step()
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.gameObject.activeInHierarchy && started.Add(behaviour))
					behaviour.Call("Start");

			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.gameObject.activeInHierarchy)
					behaviour.Call("Update");

			foreach (var coroutine in coroutines.ToArray())
			{
				if (coroutine.routine.Current is AsyncOperation operation && !operation.isDone)
					continue;
				if (!coroutine.routine.MoveNext())
					coroutines.Remove(coroutine);
			}

			foreach (var invoke in invokes.ToArray())
			{
				if (invoke.time > Time.time + 0.0001f)
					continue;
				invokes.Remove(invoke);
				invoke.behaviour.Call(invoke.method);
			}

			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.gameObject.activeInHierarchy)
					behaviour.Call("LateUpdate");

			Collide();

			foreach (GameObject gameObject in objects)
			{
				AudioSource audioSource = gameObject.GetComponent<AudioSource>();
				if (audioSource != null && audioSource.isPlaying && gameObject.activeInHierarchy)
					audioSource.time += Time.deltaTime * audioSource.pitch;
			}

			foreach (GameObject gameObject in destroyed)
			{
				MarkDestroyed(gameObject);
				gameObject.transform.parent = null;
			}
			destroyed.Clear();
			objects.RemoveAll(gameObject => gameObject.destroyed);

			Time.time += Time.deltaTime;
			Input.EndFrame();

			if (loading != null && loading.allowSceneActivation)
			{
				loading.isDone = true;
				Load(loading.scene);
			}
		}

		internal static void StartCoroutine(MonoBehaviour behaviour, IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((behaviour, routine));
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
		}

		static void MarkDestroyed(GameObject gameObject)
		{
			gameObject.destroyed = true;
			foreach (Transform child in gameObject.transform.children)
				MarkDestroyed(child.gameObject);
		}

		/// <summary>
		/// Where a Rigidbody's collider first overlaps another active collider, OnCollisionEnter goes
		/// to the scripts on the Rigidbody's object.
		/// </summary>
		static void Collide()
		{
			List<BoxCollider> colliders = objects.Where(gameObject => gameObject.activeInHierarchy)
				.Select(gameObject => gameObject.GetComponent<BoxCollider>()).Where(collider => collider != null).ToList();
			HashSet<(Rigidbody, BoxCollider)> now = new HashSet<(Rigidbody, BoxCollider)>();

			foreach (GameObject owner in objects.ToArray())
			{
				Rigidbody body = owner.GetComponent<Rigidbody>();
				if (body == null || !owner.activeInHierarchy)
					continue;

				foreach (BoxCollider own in colliders.Where(collider => Below(collider.transform, owner.transform)))
					foreach (BoxCollider other in colliders.Where(collider => !Below(collider.transform, owner.transform)))
						if (Overlap(own, other) && now.Add((body, other)) && !touching.Contains((body, other)))
							foreach (MonoBehaviour behaviour in owner.components.OfType<MonoBehaviour>())
								behaviour.Call("OnCollisionEnter", new Collision { gameObject = other.gameObject });
			}

			touching = now;
		}

		static bool Below(Transform transform, Transform top)
		{
			return transform == top || (transform.parent != null && Below(transform.parent, top));
		}

		/// <summary>
		/// Separating axis test of two turned boxes.
		/// </summary>
		static bool Overlap(BoxCollider one, BoxCollider two)
		{
			Vector3[] a = HalfAxes(one), b = HalfAxes(two);
			List<Vector3> tests = a.Concat(b).ToList();
			foreach (Vector3 i in a)
				foreach (Vector3 j in b)
					tests.Add(Vector3.Cross(i, j));

			Vector3 d = two.transform.position - one.transform.position;
			foreach (Vector3 l in tests)
				if (Math.Abs(Vector3.Dot(d, l)) > a.Concat(b).Sum(axis => Math.Abs(Vector3.Dot(axis, l))))
					return false;
			return true;
		}

		static Vector3[] HalfAxes(BoxCollider box)
		{
			Transform transform = box.transform;
			return new[] { transform.Apply(Vector3.right * (box.size.x / 2)), transform.Apply(Vector3.up * (box.size.y / 2)), transform.Apply(Vector3.forward * (box.size.z / 2)) };
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	/// <summary>
	/// State that the host sets each frame; a Down or Up is true only in the frame of the change.
	/// </summary>
	public static class Input
	{
		/// <summary>
		/// In pixels.
		/// </summary>
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static bool mouseBefore;
		static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysHeld.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return mouseHeld && !mouseBefore; }
		public static bool GetMouseButtonUp(int button) { return !mouseHeld && mouseBefore; }

		internal static void EndFrame()
		{
			mouseBefore = mouseHeld;
			keysBefore.Clear();
			keysBefore.UnionWith(keysHeld);
		}
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void Quit()
		{
			Engine.running = false;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Phone";
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Kept in a file outside the repository: the PLAYERPREFS_PATH environment variable or path
	/// sets it, else it lies in the user's local data folder.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "engine-stand-in", "playerprefs.txt");

		public static int GetInt(string key)
		{
			return Read().TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> values = Read();
			values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
		}

		static Dictionary<string, int> Read()
		{
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (File.Exists(path))
				foreach (string[] pair in File.ReadAllLines(path).Select(line => line.Split('=')).Where(pair => pair.Length == 2))
					values[pair[0]] = int.Parse(pair[1]);
			return values;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The asset at that path, any file extension, under the Resources folder beside the
		/// program, or null. The scripts load only audio, so every asset is an AudioClip.
		/// </summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0)
				return null;
			return new AudioClip { name = name };
		}
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		internal int scene;
	}

	/// <summary>
	/// The sign-in and leaderboard service: a plain stand-in that keeps the best score for each board.
	/// </summary>
	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		public static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (localUser.authenticated)
				boards[board] = Math.Max(score, boards.GetValueOrDefault(board));
			callback(localUser.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("leaderboards:");
			foreach (KeyValuePair<string, long> board in boards)
				Console.WriteLine("  " + board.Key + ": " + board.Value);
		}
	}

	public class LocalUser
	{
		public bool authenticated { get; private set; }
		/// <summary>
		/// Sign-in succeeds; only a test's own call sets this to make it refuse.
		/// </summary>
		public bool refuseSignIn;

		public void Authenticate(Action<bool> callback)
		{
			authenticated = !refuseSignIn;
			callback(authenticated);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Activates nothing until allowSceneActivation is true.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			Engine.loading = new AsyncOperation { scene = sceneBuildIndex };
			return Engine.loading;
		}
	}
}
