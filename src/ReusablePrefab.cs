/*
 * Pools clones of its own object. CreateGameObjects makes them inactive at z -999 under a parent,
 * NextGameObject hands them out in a cycle and resets each from this template's transform, and
 * Available tells whether a slot ahead can be reused.
 */
using UnityEngine;

public class ReusablePrefab : MonoBehaviour
{
	public GameObject[] gameObjects;
	public GameObject lastGameObject;
	
	private int gameObjectsIndex = -1;

	public void CreateGameObjects(int count, Transform parent)
	{
		gameObjects = new GameObject[count];

		for (int i = 0; i < count; i++)
		{
			GameObject gameObject = Instantiate(base.gameObject) as GameObject;
			gameObject.transform.parent = parent;
			gameObject.transform.position = new Vector3(0, 0, -999);
			gameObject.SetActive(false);

			gameObjects[i] = gameObject;
		}
	}

	public bool NextAvailable()
	{
		return Available(1);
	}

	public bool Available(int number)
	{
		// Wraps past the end: with 4 objects, index 3 and number 2, slot 1 is checked.
		int i = gameObjectsIndex + number;

    for (; i >= gameObjects.Length;)
    {
      i = i - gameObjects.Length;
    }

		GameObject gameObject = gameObjects[i];

		if (!gameObject.activeInHierarchy)
			return true;

		// A slot is free when it is inactive or more than 60 units behind the camera in z.
		if (gameObject.transform.position.z < Camera.main.transform.position.z - 60)
			return true;

		return false;
	}

	public GameObject NextGameObject()
	{
		gameObjectsIndex++;

		if (gameObjectsIndex >= gameObjects.Length)
			gameObjectsIndex = 0;

		GameObject gameObject = gameObjects[gameObjectsIndex];

		if (!gameObject.activeInHierarchy)
			gameObject.SetActive(true);

		if (iTween.Count(gameObject) > 0)
			iTween.Stop(gameObject);

		gameObject.transform.localPosition = transform.localPosition;
		gameObject.transform.localScale = transform.localScale;
		gameObject.transform.eulerAngles = transform.eulerAngles;

		lastGameObject = gameObject;
		
		return gameObject;
	}

	public int Count()
	{
		return gameObjects.Length;
	}
}
