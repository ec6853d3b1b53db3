/*
 * Runs the settings screen. Start colors the credits, scores, sound and quit buttons from the
 * shared menu color and resumes the music. Update toggles sound, opens the leaderboards, or leaves
 * for credits (scene 3) or the menu (scene 0) through the same delayed scene activation as the
 * other screens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Settings : MonoBehaviour
{
	public ShakyCam shakyCam;
	public GameObject soundButton;
	public GameObject creditsButton;
	public GameObject scoresButton;
	public GameObject quitButton;

	public AudioSource musicAudioSource;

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

		// Buttons
		GameObject[] buttons = { creditsButton, scoresButton, soundButton };

		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject button = buttons[i];
			
			// Computed from the base hue each time, so every button gets hue +40 and every title
			// +50; the quit button keeps the base hue.
			float buttonHue = Helper.IncrementHue(hue, 40);
			button.GetComponent<SpriteRenderer>().material.color = ColorHue.ColorFromHSV(buttonHue, saturation, value, 1);

			float titleHue = Helper.IncrementHue(buttonHue, 10);
			button.transform.Find("Title").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(titleHue, saturation, value, 1);
		}

		quitButton.GetComponent<SpriteRenderer>().material.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
		
		// Music
		musicAudioSource.volume = 0.5f;
		musicAudioSource.pitch = 0;
		musicAudioSource.time = Helper.SharedInstance().menuMusicTime;
		musicAudioSource.Play();
	}

	void Update()
	{
		UpdateAudio();

		if (dead)
			return;

		// Sound and scores act in place and keep the screen alive; only credits, quit and Escape
		// call Kill.
		if (Helper.TouchUpOnGameObject(soundButton))
			Helper.ToggleSound();

		if (Helper.TouchUpOnGameObject(scoresButton))
			Leaderboards.SharedInstance().Show();

		if (Helper.TouchUpOnGameObject(creditsButton))
			Kill(3);

		if (Helper.TouchUpOnGameObject(quitButton))
			Kill(0);

		Helper.HighlightGameObjectIfTouching(creditsButton);
		Helper.HighlightGameObjectIfTouching(scoresButton);
		Helper.HighlightGameObjectIfTouching(quitButton);

    // Unlike the other buttons, the sound button's state is passed true while sound is off as well
    // as while it is touched.
    Helper.UpdateGameObject(soundButton, !Helper.Sound() || Helper.TouchingGameObject(soundButton));

		if (Input.GetKeyDown(KeyCode.Escape))
			Kill(0);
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
		// Only the credits scene sets the reverse camera flag.
		Helper.SharedInstance().reverseShakyCamDirection = scene == 3;

		StartCoroutine("LoadScene", scene);
		
		shakyCam.Kill(Color.clear);
		// The music time is always saved here, so the next screen resumes it.
		Helper.SharedInstance().menuMusicTime = musicAudioSource.time;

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
