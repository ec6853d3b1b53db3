/*
 * Runs the main menu. Start colors the gates, title, buttons and score boxes with hues stepping up
 * from the shared menu color and sets the gates spinning. It also pushes the line-mode button off
 * its resting pose so that Update eases it back after 15 frames. Taps pick a mode or screen and
 * call Kill, which freezes input, saves the music time and activates an async scene load 0.1
 * seconds after starting it. Escape quits the app.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Menu : MonoBehaviour
{
	public ShakyCam shakyCam;
	public GameObject playButton;
	public GameObject settingsButton;
	public TextMesh titleText;
	public GameObject lineChaserButton;
	public GameObject bestContainer;
	public GameObject lastContainer;
	public Obstacle[] gates;

	public AudioSource musicAudioSource;

	/// <summary>
	/// Frames before the line-mode button starts easing back; after that it keeps counting down
	/// below zero.
	/// </summary>
	private int lineChaserButtonDelay = 15;
	/// <summary>
	/// Resting pose, read in Start before the button is moved away from it.
	/// </summary>
	private Vector3 lineChaserButtonDefaultPosition;
	private Vector3 lineChaserButtonDefaultAngles;

	private bool dead = false;
	private AsyncOperation async = null;

	void Start()
	{
		Helper.SharedInstance();

		Color color = Helper.SharedInstance().menuColor;

		shakyCam.size = new Vector2(10, 16);

		if (SystemInfo.deviceModel.Contains("iPad"))
			shakyCam.size = new Vector3(12, 16);

		// Title
		float hue = 0;
		float saturation = 0;
		float value = 0;
		ColorHue.ColorToHSV(color, out hue, out saturation, out value);

		// Gates
		for (int i = 0; i < gates.Length; i++)
		{
			// Gates alternate direction and get faster: index 0 gets 1, index 1 gets -3, index 2
			// gets 5, index 3 gets -7.
			float multiplier = (i % 2) == 0 ? 1 : -1;
			multiplier *= 1 + (i * 2);

			gates[i].rotationSpeed = multiplier;
			gates[i].GetComponent<MeshRenderer>().material.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
			// Each gate is 10 hue steps past the one before, so the title uses the hue left after
			// the last gate.
			hue = Helper.IncrementHue(hue, 10);
		}

		// Buttons
		titleText.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		playButton.GetComponent<SpriteRenderer>().material.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		settingsButton.GetComponent<SpriteRenderer>().material.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);

		// Scores
		hue = Helper.IncrementHue(hue, 20);

		bestContainer.transform.Find("Title").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		lastContainer.transform.Find("Title").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(hue, saturation, value, 1);

		hue = Helper.IncrementHue(hue, 20);

		bestContainer.transform.Find("Score").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		lastContainer.transform.Find("Score").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(hue, saturation, value, 1);

		// LineChaser
		Color lineChaserButtonColor = Helper.SharedInstance().lineMenuColor;
		// The line-mode button takes its colors from the line menu color, shifted 40 for the
		// sprite and 50 for its text.
		lineChaserButton.GetComponent<SpriteRenderer>().material.color = Helper.IncrementHueWithColor(lineChaserButtonColor, 40);
		lineChaserButton.transform.Find("Text").GetComponent<TextMesh>().color = Helper.IncrementHueWithColor(lineChaserButtonColor, 50);
		
		lineChaserButtonDefaultPosition = lineChaserButton.transform.localPosition;

		// Starts 10 units left, 10 down and 40 back on z, and turned 50 degrees back on z.
		Vector3 positionTo = lineChaserButtonDefaultPosition;
		positionTo.z -= 40;
		positionTo.y -= 10;
		positionTo.x -= 10;
		lineChaserButton.transform.localPosition = positionTo;
			
		lineChaserButtonDefaultAngles = lineChaserButton.transform.localEulerAngles;
			
		Vector3 anglesTo = lineChaserButtonDefaultAngles;
		anglesTo.z -= 50;
		lineChaserButton.transform.localEulerAngles = anglesTo;

		int best = Helper.Best(Helper.GameType.Gatecrasher);
		int last = Helper.Last(Helper.GameType.Gatecrasher);

		if (best > 0)
			bestContainer.transform.Find("Score").GetComponent<TextMesh>().text = "" + best;
		else
			bestContainer.gameObject.SetActive(false);

		if (last > 0 && last < best)
			lastContainer.transform.Find("Score").GetComponent<TextMesh>().text = "" + last;
		else
			lastContainer.gameObject.SetActive(false);

		if (best == 0 && last == 0)
		{
			Vector3 title = titleText.transform.position;
			title.y -= 0.5f;      
			titleText.transform.position = title;
		}

		// Music
		musicAudioSource.volume = 0.5f;
		// Music fades in from 0 pitch and resumes at the shared saved time.
		musicAudioSource.pitch = 0;
		musicAudioSource.time = Helper.SharedInstance().menuMusicTime;
		musicAudioSource.Play();
	}

	void Update()
	{
		UpdateAudio();

		if (dead)
			return;
		
		lineChaserButtonDelay--;
		
		if (lineChaserButtonDelay <= 0)
		{
			// Position closes 30% of the remaining gap each frame and rotation 15%, so an x that
			// is 10 off becomes 7, then 4.9.
			float animateSpeed = 0.3f;

			Vector3 positionTo = lineChaserButton.transform.localPosition;
			positionTo.x += (lineChaserButtonDefaultPosition.x - positionTo.x) * animateSpeed;
			positionTo.y += (lineChaserButtonDefaultPosition.y - positionTo.y) * animateSpeed;
			positionTo.z += (lineChaserButtonDefaultPosition.z - positionTo.z) * animateSpeed;
			lineChaserButton.transform.localPosition = positionTo;
			
			animateSpeed = 0.15f;

			Vector3 anglesTo = lineChaserButton.transform.localEulerAngles;
			// Eases by the shortest turn, as the angles read back wrap to [0, 360).
			anglesTo.x += Mathf.DeltaAngle(anglesTo.x, lineChaserButtonDefaultAngles.x) * animateSpeed;
			anglesTo.y += Mathf.DeltaAngle(anglesTo.y, lineChaserButtonDefaultAngles.y) * animateSpeed;
			anglesTo.z += Mathf.DeltaAngle(anglesTo.z, lineChaserButtonDefaultAngles.z) * animateSpeed;
			lineChaserButton.transform.localEulerAngles = anglesTo;
		}

		if (Helper.TouchUpOnGameObject(playButton))
		{
			// Scene 1 plays Gatecrasher, 4 opens the line-mode screen and 2 opens settings;
			// gameType is stored in the shared Helper before leaving.
			Helper.SharedInstance().gameType = Helper.GameType.Gatecrasher;
			Kill(1);
		}

		if (Helper.TouchUpOnGameObject(lineChaserButton))
		{
			Helper.SharedInstance().gameType = Helper.GameType.Linechaser;
			Kill(4);
		}

		if (Helper.TouchUpOnGameObject(settingsButton))
		{
			Kill(2);
		}

		Helper.HighlightGameObjectIfTouching(playButton);
		Helper.HighlightGameObjectIfTouching(lineChaserButton);
		Helper.HighlightGameObjectIfTouching(settingsButton);

		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}

	void UpdateAudio()
	{
		float newPitch = dead || !Helper.Sound() ? 0 : 1;
		musicAudioSource.pitch += (newPitch - musicAudioSource.pitch) * 0.1f;
	}

	void Kill(int scene)
	{
		if (dead)
			return;

		dead = true;
		// Only the settings scene sets the reverse camera flag.
		Helper.SharedInstance().reverseShakyCamDirection = scene == 2;

		StartCoroutine("LoadScene", scene);
		
		shakyCam.Kill(Color.clear);

		// Going to scene 1 restarts the music from 0; other screens continue from the saved time.
		if (scene == 1)
			Helper.SharedInstance().menuMusicTime = 0;
		else
			Helper.SharedInstance().menuMusicTime = musicAudioSource.time;

		// Activation waits 0.1 seconds, while shakyCam.Kill and the pitch fade run; LoadScene has
		// already set async because StartCoroutine runs it to its first yield.
		Invoke("DelayLoadScene", 0.1f);
	}

	IEnumerator LoadScene(int scene)
	{
		async = SceneManager.LoadSceneAsync(scene);
		async.allowSceneActivation = false;
		yield return async;
	}

	void DelayLoadScene()
	{
		async.allowSceneActivation = true;
	}
}
