// Stands in for the engine (Unity): objects, components, transforms and scripts, as far as the
// game's scripts and the example host use them. It is not the engine.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Copies a GameObject with its children and components, field values and active state included.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return ((GameObject)original).Copy(null);
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.destroyed.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in components)
				if (component is T found)
					return found;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.transform.parentTransform = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copy.transform.localScale = transform.localScale;
			for (int i = 1; i < components.Count; i++)
				copy.components.Add(components[i].Copy(copy));
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Copy(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	/// <summary>
	/// Scripts: the frame loop calls their Start, Update, LateUpdate and OnCollisionEnter by name.
	/// </summary>
	public class MonoBehaviour : Component
	{
		internal object Call(string method, params object[] args)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return info == null ? null : info.Invoke(this, args);
		}

		public void StartCoroutine(string method, object value)
		{
			Engine.StartCoroutine(this, (System.Collections.IEnumerator)Call(method, value));
		}

		public void Invoke(string method, float time)
		{
			Engine.invokes.Add((this, method, Time.time + time));
		}
	}

	/// <summary>
	/// A world position composes the parents' positions, turns (z, then x, then y) and scales.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Vector3 angles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Read back, as the engine does, with each angle in [0, 360).
		/// </summary>
		public Vector3 localEulerAngles
		{
			get { return new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z)); }
			set { angles = value; }
		}

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 keep = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = keep;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string name)
		{
			return children.Find(child => child.name == name);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.Apply(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.Solve(value - parentTransform.position); }
		}

		public Vector3 eulerAngles
		{
			get { return parentTransform == null ? localEulerAngles : Angles(Turn); }
			set
			{
				if (parentTransform == null)
				{
					localEulerAngles = value;
					return;
				}
				Transform parent = parentTransform;
				localEulerAngles = Angles(v =>
				{
					Vector3 w = Turn(value, v);
					return new Vector3(Vector3.Dot(parent.Turn(Vector3.right), w), Vector3.Dot(parent.Turn(Vector3.up), w), Vector3.Dot(parent.Turn(Vector3.forward), w));
				});
			}
		}

		/// <summary>
		/// Turns a direction from local to world space, without scale.
		/// </summary>
		internal Vector3 Turn(Vector3 v)
		{
			v = Turn(localEulerAngles, v);
			return parentTransform == null ? v : parentTransform.Turn(v);
		}

		/// <summary>
		/// Maps a local offset to a world offset: scale, then turn, through every parent.
		/// </summary>
		internal Vector3 Apply(Vector3 v)
		{
			v = Turn(localEulerAngles, new Vector3(v.x * localScale.x, v.y * localScale.y, v.z * localScale.z));
			return parentTransform == null ? v : parentTransform.Apply(v);
		}

		Vector3 Solve(Vector3 d)
		{
			Vector3 a = Apply(Vector3.right), b = Apply(Vector3.up), c = Apply(Vector3.forward);
			float det = Vector3.Dot(a, Vector3.Cross(b, c));
			return new Vector3(Vector3.Dot(Vector3.Cross(b, c), d), Vector3.Dot(Vector3.Cross(c, a), d), Vector3.Dot(Vector3.Cross(a, b), d)) * (1f / det);
		}

		static Vector3 Turn(Vector3 angles, Vector3 v)
		{
			float a = angles.z * Mathf.Deg2Rad, c = System.MathF.Cos(a), s = System.MathF.Sin(a);
			v = new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
			a = angles.x * Mathf.Deg2Rad; c = System.MathF.Cos(a); s = System.MathF.Sin(a);
			v = new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			a = angles.y * Mathf.Deg2Rad; c = System.MathF.Cos(a); s = System.MathF.Sin(a);
			return new Vector3(v.x * c + v.z * s, v.y, -v.x * s + v.z * c);
		}

		/// <summary>
		/// The angles, each in [0, 360), of the turn that maps the axes as the given function does.
		/// </summary>
		static Vector3 Angles(System.Func<Vector3, Vector3> turn)
		{
			Vector3 f = turn(Vector3.forward), r = turn(Vector3.right), u = turn(Vector3.up);
			float x = System.MathF.Asin(System.Math.Clamp(-f.y, -1f, 1f)), y = System.MathF.Atan2(f.x, f.z), z = System.MathF.Atan2(r.y, u.y);
			return new Vector3(Wrap(x / Mathf.Deg2Rad), Wrap(y / Mathf.Deg2Rad), Wrap(z / Mathf.Deg2Rad));
		}

		static float Wrap(float degrees)
		{
			degrees %= 360f;
			return degrees < 0 ? degrees + 360f : degrees;
		}
	}
}
