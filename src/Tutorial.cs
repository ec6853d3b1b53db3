using UnityEngine;

/// <summary>
/// Hints for turning left and right; each shows until the player has turned that way.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public TextMesh leftHint;
	public TextMesh rightHint;
	public bool leftPressed;
	public bool rightPressed;

	private bool dead = false;

	void Update()
	{
		if (dead)
			return;

		leftHint.gameObject.SetActive(!leftPressed);
		rightHint.gameObject.SetActive(!rightPressed);
	}

	public void Colorize(Obstacle obstacle)
	{
		Colorize(obstacle.gameObject);
	}

	public void Colorize(GameObject gameObject)
	{
		if (gameObject == null)
			return;

		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();

		if (meshRenderer == null)
			return;

		Colorize(meshRenderer.material.color);
	}

	public void Colorize(Color color)
	{
		// The same step of 20 hues as the score panel's numbers.
		Color hintColor = Helper.IncrementHueWithColor(color, 20);
		leftHint.color = hintColor;
		rightHint.color = hintColor;
	}

	/// <summary>
	/// Hides the hints for good.
	/// </summary>
	public void Kill()
	{
		if (dead)
			return;

		dead = true;
		gameObject.SetActive(false);
	}
}
