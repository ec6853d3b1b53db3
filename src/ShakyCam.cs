using UnityEngine;

/// <summary>
/// On the main camera: fits an area to the screen, brings the camera in when the scene starts and
/// sends it out with a shake when it ends. It moves the camera by its local position, so a camera
/// inside a moving container keeps following it.
/// </summary>
public class ShakyCam : MonoBehaviour
{
	/// <summary>
	/// Width x height, in world units, that the screen must show at z 0 of the camera's parent.
	/// </summary>
	public Vector2 size = new Vector2(10, 16);
	/// <summary>
	/// The camera's offset along z from where the scene put it.
	/// </summary>
	public float zOffset;

	private Camera cameraComponent;
	private Vector3 defaultPosition;
	private float zOffsetTarget;
	private float shake;

	private bool dead = false;

	void Start()
	{
		cameraComponent = GetComponent<Camera>();
		defaultPosition = transform.localPosition;

		// Comes in from behind, or from ahead when the scene that loaded this one went back.
		zOffset = Helper.SharedInstance().reverseShakyCamDirection ? 20f : -20f;
	}

	void Update()
	{
		// The vertical field of view that shows the whole area from the camera's distance, whatever
		// the screen's aspect; the camera sits at negative z, looking along +z.
		float halfHeight = Mathf.Max(size.y, size.x * Screen.height / Screen.width) * 0.5f;
		cameraComponent.fieldOfView = 2f * Mathf.Atan(halfHeight / -defaultPosition.z) / Mathf.Deg2Rad;

		zOffset += (zOffsetTarget - zOffset) * 0.1f;

		Vector3 position = defaultPosition;
		position.x += Random.Range(-shake, shake);
		position.y += Random.Range(-shake, shake);
		position.z += zOffset;
		transform.localPosition = position;

		shake *= 0.9f;
	}

	/// <summary>
	/// Sends the camera out forward, or backward when the next scene is entered reversed, with a
	/// shake; a colour other than Color.clear (the obstacle that was hit) tints the background.
	/// </summary>
	public void Kill(Color color)
	{
		if (dead)
			return;

		dead = true;
		zOffsetTarget = Helper.SharedInstance().reverseShakyCamDirection ? -20f : 20f;
		shake = 0.5f;

		if (color.Equals(Color.clear))
			return;

		Color background = cameraComponent.backgroundColor;
		background.r += (color.r - background.r) * 0.5f;
		background.g += (color.g - background.g) * 0.5f;
		background.b += (color.b - background.b) * 0.5f;
		cameraComponent.backgroundColor = background;
	}
}
