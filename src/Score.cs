/*
 * Shows the level or time and the gates count as rolling numbers. Each value has two labels, and
 * on a change they swap. The new label drops in from y -0.5 at zero scale, and Update eases it to
 * y 0 and full scale while the old one rises to 0.5 and shrinks away. LateUpdate keeps the panel
 * just in front of the camera, and SetTime turns the display into a timer by hiding the gates box.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
	public GameObject levelContainer;
	public TextMesh levelTitle;
	public TextMesh levelTextOne;
	public TextMesh levelTextTwo;

	public GameObject gatesContainer;
	public TextMesh gatesTitle;
	public TextMesh gatesTextOne;
	public TextMesh gatesTextTwo;

	private int level = 1;
	/// <summary>
	/// Starts at -1 so that the first SetTime, even with 0, counts as a change.
	/// </summary>
	private int time = -1;
	private int gates = 0;

	private bool dead = false;

	private Vector3 defaultPosition;

	void Start()
	{
		defaultPosition = transform.position;

		// The second labels start hidden, so only the first ones show.
		Move(levelTextTwo, -0.5f, 1);
		Scale(levelTextTwo, 0, 1);
		
		Move(gatesTextTwo, -0.5f, 1);
		Scale(gatesTextTwo, 0, 1);
	}

	void Update()
	{
		if (dead)
			return;

		float animateSpeed = 0.1f;

		Move(levelTextOne, 0, animateSpeed);
		Scale(levelTextOne, 1, animateSpeed);
		
		Move(gatesTextOne, 0, animateSpeed);
		Scale(gatesTextOne, 1, animateSpeed);

		Move(levelTextTwo, 0.5f, animateSpeed);
		Scale(levelTextTwo, 0, animateSpeed);
		
		Move(gatesTextTwo, 0.5f, animateSpeed);
		Scale(gatesTextTwo, 0, animateSpeed);
	}

	/// <summary>
	/// Closes the gap to y by the multiplier: 1 jumps straight there, and 0.1 from 0.5 toward -0.5
	/// gives 0.4.
	/// </summary>
	void Move(TextMesh textMesh, float y, float multiplier = 1)
	{
		Vector3 positionTo = textMesh.transform.localPosition;
		positionTo.y += (y - positionTo.y) * multiplier;
		textMesh.transform.localPosition = positionTo;
	}

	void Scale(TextMesh textMesh, float s, float multiplier = 1)
	{
		Vector3 scaleTo = textMesh.transform.localScale;
		scaleTo.x += (s - scaleTo.x) * multiplier;
		scaleTo.y += (s - scaleTo.y) * multiplier;
		textMesh.transform.localScale = scaleTo;
	}

	void LateUpdate()
	{
		if (dead)
			return;

		ShakyCam shakyCam = Camera.main.GetComponent<ShakyCam>();
		Vector3 position = defaultPosition;

		// Sits 2 units past the camera in z, pulled back by a hundredth of shakyCam.zOffset;
		// LateUpdate reads the camera after every Update has run.
		position.z = Camera.main.transform.position.z + 2 - (shakyCam.zOffset * 0.01f);

		transform.position = position;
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
		float hue = 0;
		float saturation = 0;
		float value = 0;
		ColorHue.ColorToHSV(color, out hue, out saturation, out value);

		// Numbers take the hue 20 past the color, titles 40.
		hue = Helper.IncrementHue(hue, 20);

		levelTextOne.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		levelTextTwo.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		gatesTextOne.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		gatesTextTwo.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);

		hue = Helper.IncrementHue(hue, 20);

		levelTitle.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		gatesTitle.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
	}

	public void SetLevel(int newLevel)
	{
		if (level != newLevel)
		{
			level = newLevel;

			// The swap makes the shown label the outgoing one, so its text keeps the old value
			// while easing out.
			TextMesh tempTextMesh = levelTextOne;
			levelTextOne = levelTextTwo;
			levelTextTwo = tempTextMesh;

			levelTextOne.text = level.ToString();

			Move(levelTextOne, -0.5f, 1);
			Scale(levelTextOne, 0, 1);
		}
	}

	public void SetGates(int newGates)
	{
		if (gates != newGates)
		{
			gates = newGates;

			TextMesh tempTextMesh = gatesTextOne;
			gatesTextOne = gatesTextTwo;
			gatesTextTwo = tempTextMesh;

			gatesTextOne.text = gates.ToString();            

			Move(gatesTextOne, -0.5f, 1);
			Scale(gatesTextOne, 0, 1);
		}
	}

	public void SetTime(int newTime)
	{
		if (time != newTime)
		{
			time = newTime;
			HideGates();

			TextMesh tempTextMesh = levelTextOne;
			levelTextOne = levelTextTwo;
			levelTextTwo = tempTextMesh;

			levelTextOne.text = time.ToString();
			
			Move(levelTextOne, -0.5f, 1);
			Scale(levelTextOne, 0, 1);
		}
	}

	void HideGates()
	{
		if (gatesContainer.gameObject.activeInHierarchy)
		{
			gatesContainer.gameObject.SetActive(false);

			// Mirrors the level box to the other side in x; the active check limits this to one
			// flip.
			Vector3 position = levelContainer.transform.position;
			position.x *= -1;
			levelContainer.transform.position = position;

			levelTitle.text = "time";
		}
	}

	public void Kill()
	{
		if (dead)
			return;

		dead = true;
		gameObject.SetActive(false);
	}
}
