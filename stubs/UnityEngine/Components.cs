// Stands in for the engine (Unity): renderers, texts, the camera, audio and physics components.
// Nothing is drawn or played; each keeps the state that the scripts set and read.
namespace UnityEngine
{
	public class Material
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		/// <summary>
		/// The size of the world box that bounds gives; the scene sets it.
		/// </summary>
		public Vector3 size;

		public Bounds bounds { get { return new Bounds(transform.position, size); } }

		internal override Component Copy(GameObject owner)
		{
			Renderer copy = (Renderer)base.Copy(owner);
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1);
	}

	/// <summary>
	/// A perspective camera looking along +z.
	/// </summary>
	public class Camera : Component
	{
		public Color backgroundColor;
		public float fieldOfView = 60f;

		/// <summary>
		/// The first active camera of the loaded scene.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject gameObject in Engine.objects)
					if (gameObject.activeInHierarchy && gameObject.GetComponent<Camera>() != null)
						return gameObject.GetComponent<Camera>();
				return null;
			}
		}

		Vector3 HalfView(float distance)
		{
			float halfHeight = distance * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(halfHeight * Screen.width / Screen.height, halfHeight, distance);
		}

		/// <summary>
		/// z is the distance ahead of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			Vector3 half = HalfView(point.z);
			Vector3 position = transform.position;
			return new Vector3(position.x + (point.x * 2f / Screen.width - 1f) * half.x, position.y + (point.y * 2f / Screen.height - 1f) * half.y, position.z + point.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 position = transform.position;
			Vector3 half = HalfView(point.z - position.z);
			return new Vector3(((point.x - position.x) / half.x + 1f) * Screen.width / 2f, ((point.y - position.y) / half.y + 1f) * Screen.height / 2f, half.z);
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// While it plays, time advances by deltaTime x pitch each frame.
	/// </summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0;
		}
	}

	public class AudioLowPassFilter : Component
	{
		public float cutoffFrequency = 5000f;
	}

	/// <summary>
	/// A box of the given size, turned and scaled with its object, centred on its position.
	/// </summary>
	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Its colliders are those on its object and below it.
	/// </summary>
	public class Rigidbody : Component
	{
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}
}
