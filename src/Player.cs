/*
 * Passes every ship collision to game.HandleShipCollision, and recolors the ship and trail with
 * the hue of an obstacle, object or color shifted by 40; Kill hides both once.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public GameObject ship;
	public TrailRenderer trail;
	public Game game;

	private bool dead = false;

	void Start()
	{
		
	}

	void Update()
	{
		if (dead)
			return;
	}

	void OnCollisionEnter(Collision collision)
	{
		game.HandleShipCollision(collision);
	}

	public void Colorize(Obstacle obstacle)
	{
		Colorize(obstacle.gameObject);
	}

	public void Colorize(GameObject gameObject)
	{
		// A null object, or one with no MeshRenderer, leaves the colors as they are.
		if (gameObject == null)
			return;

		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();

		if (meshRenderer == null)
			return;

		Colorize(meshRenderer.material.color);
	}

	public void Colorize(Color color)
	{
		color = Helper.IncrementHueWithColor(color, 40);
		trail.material.color = color;
		ship.GetComponent<MeshRenderer>().material.color = color;
	}

	public void Kill()
	{
		if (dead)
			return;
		
		dead = true;
		ship.SetActive(false);
		trail.gameObject.SetActive(false);
	}
}
