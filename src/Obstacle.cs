/*
 * A Gate or Helix obstacle. Unless dead, it spins on x each frame by adding rotationSpeed to
 * anglesTarget. NextDistance reports the gap to the next obstacle: 50 after gates and outside
 * helix sections, 22 inside a helix start or middle, and 72 after a helix end. Kill disables it
 * once.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
	public Type type;
	public enum Type
	{
		Gate,
		Helix
	}

	public Section section = Section.None;
	public enum Section
	{
		Start,
		Middle,
		End,
		None
	}

	public int level;
	public int gate;

	public bool passed = true;
	public float rotationSpeed = 0;
	public Vector3 anglesTarget = new Vector3(135, -90, -90);

	private bool dead = false;

	void Start()
	{

	}

	void Update()
	{
		if (!gameObject.activeInHierarchy)
			return;
		
		if (dead)
			return;

		anglesTarget.x += rotationSpeed;
		transform.eulerAngles = anglesTarget;
	}

	float DistanceDefault()
	{
		return 5.0f * 10;
	}

	float DistanceHelix()
	{
		switch (section)
		{
		    case Section.Start:   return 2.2f * 10;
		    case Section.Middle:  return 2.2f * 10;
		    case Section.End:     return 2.2f * 10 + DistanceDefault();
		}

		return DistanceDefault();
	}

	public float NextDistance()
	{
		switch (type)
		{
			case Type.Gate: 	return DistanceDefault();
			case Type.Helix:	return DistanceHelix();
		}

		return DistanceDefault();
	}

	public void Kill()
	{
		if (dead)
			return;

		dead = true;
		gameObject.SetActive(false);
	}
}
