/*
 * Runs the line-mode title screen. Start colors everything by hue offsets from the shared line
 * menu color, fills or hides the score boxes and resumes the menu music from the shared time. Each
 * frame Update eases the music pitch and background color, spins and advances the two line
 * containers, and watches the play, back and Escape inputs. Kill marks the screen dead and starts
 * an async load held back from activation. DelayLoadScene lets it activate 0.1 seconds later,
 * using the async field that LoadScene set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Linechaser : MonoBehaviour
{
  public ShakyCam shakyCam;
  public GameObject playButton;
  public GameObject backButton;
  public TextMesh titleText;
  public GameObject lineContainerOne;
  public GameObject lineContainerTwo;
  private float lineDirection;
  public GameObject bestContainer;
  public GameObject lastContainer;

  public AudioSource musicAudioSource;
  
  private bool updateLines = true;
  /// <summary>
  /// Frames left before lineDirection, which is 0 until then, is set to 6; the first wait is 30
  /// frames and each later one 60.
  /// </summary>
  private int lineDelay = 30;
  private float lineRotation = -90;
  private float lineRotationTarget = -90;
  private bool dead = false;
  private AsyncOperation async = null;
  private Color targetColor;

  void Start()
  {
    Helper.SharedInstance();

    Color color = Helper.SharedInstance().lineMenuColor;

    shakyCam.size = new Vector2(10, 16);

    if (SystemInfo.deviceModel.Contains("iPad"))
      shakyCam.size = new Vector3(12, 16);

    // Header
    float hue = 0;
    float saturation = 0;
    float value = 0;
    // The hue, saturation and value of the line menu color seed every offset below: ships -50 and
    // 130, title and play button 40, score titles 60, score numbers 80.
    ColorHue.ColorToHSV(color, out hue, out saturation, out value);

    // Back
    backButton.GetComponent<SpriteRenderer>().material.color = Helper.SharedInstance().menuColor;
    
    // Lines
    Color colorOne = Helper.IncrementHueWithColor(color, -50);
    lineContainerOne.transform.Find("Line").Find("Ship").GetComponent<MeshRenderer>().material.color = colorOne;
    lineContainerOne.transform.Find("Line").Find("Trail").GetComponent<TrailRenderer>().material.color = colorOne;

    Color colorTwo = Helper.IncrementHueWithColor(color, 130);
    lineContainerTwo.transform.Find("Line").Find("Ship").GetComponent<MeshRenderer>().material.color = colorTwo;
    lineContainerTwo.transform.Find("Line").Find("Trail").GetComponent<TrailRenderer>().material.color = colorTwo;
    
    // Title
    hue = Helper.IncrementHue(hue, 40);
    titleText.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);

    playButton.GetComponent<SpriteRenderer>().material.color = ColorHue.ColorFromHSV(hue, saturation, value, 1);

    // Scores
    hue = Helper.IncrementHue(hue, 20);
    
    bestContainer.transform.Find("Title").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
    lastContainer.transform.Find("Title").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
    
    hue = Helper.IncrementHue(hue, 20);

    bestContainer.transform.Find("Score").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(hue, saturation, value, 1);
    lastContainer.transform.Find("Score").GetComponent<TextMesh>().color = ColorHue.ColorFromHSV(hue, saturation, value, 1);

    int best = Helper.Best(Helper.GameType.Linechaser);
    int last = Helper.Last(Helper.GameType.Linechaser);

    if (best > 0)
      bestContainer.transform.Find("Score").GetComponent<TextMesh>().text = "" + best;
    else
      bestContainer.gameObject.SetActive(false);

    // Last shows only when it is positive and below best; with best 12 and last 12 the box is
    // hidden.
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
    // Pitch starts at 0, so UpdateAudio fades the music in from the time the previous menu saved.
    musicAudioSource.pitch = 0;
    musicAudioSource.time = Helper.SharedInstance().menuMusicTime;
    musicAudioSource.Play();

    // An infinite trail time keeps the whole flown path drawn.
    lineContainerOne.transform.Find("Line").Find("Trail").GetComponent<TrailRenderer>().time = Mathf.Infinity;
    lineContainerTwo.transform.Find("Line").Find("Trail").GetComponent<TrailRenderer>().time = Mathf.Infinity;

    // When the previous scene set the reverse flag, the background snaps to the line color at once
    // instead of easing toward it.
    if (Helper.SharedInstance().reverseShakyCamDirection)
      Camera.main.backgroundColor = Helper.SharedInstance().lineBackgroundColor;
    
    targetColor = Helper.SharedInstance().lineBackgroundColor;
  }

  void Update()
  {
    UpdateAudio();
    // These run before the dead check, so the fades continue after Kill.
    UpdateBackground();

    if (dead)
      return;

    if (updateLines)
    {
      lineDelay--;

      if (lineDelay <= 0)
      {
        lineDelay = 60;
        lineDirection = 6;
      }

      // Once lineDirection is 6, the target grows 6 degrees per frame while the angle closes 2.5%
      // of its gap to it each frame.
      lineRotationTarget += lineDirection;
      lineRotation += (lineRotationTarget - lineRotation) * 0.025f;

      Vector3 angles = lineContainerOne.transform.eulerAngles;
      angles.z = lineRotation;
      lineContainerOne.transform.eulerAngles = angles;

      angles.z += 180;
      lineContainerTwo.transform.eulerAngles = angles;

      Vector3 positionOne = lineContainerOne.transform.position;
      // Both containers move 1 unit along z per frame, and the animation stops for good once z
      // passes 200.
      positionOne.z += 1;
      lineContainerOne.transform.position = positionOne;

      Vector3 positionTwo = lineContainerTwo.transform.position;
      positionTwo.z = positionOne.z;
      lineContainerTwo.transform.position = positionTwo;

      if (positionOne.z > 200)
        updateLines = false;
    }

    if (Helper.TouchUpOnGameObject(playButton))
    {
      Helper.SharedInstance().gameType = Helper.GameType.Linechaser;
      Kill(1);
    }

    if (Helper.TouchUpOnGameObject(backButton))
    {
      // Leaving for scene 0 retargets the background to the menu color, which UpdateBackground
      // then eases toward at the faster dead rate.
      targetColor = Helper.SharedInstance().backgroundColor;
      Kill(0);
    }

    Helper.HighlightGameObjectIfTouching(playButton);
    Helper.HighlightGameObjectIfTouching(backButton);

    if (Input.GetKeyDown(KeyCode.Escape))
    {
      targetColor = Helper.SharedInstance().backgroundColor;
      Kill(0);
    }
  }

  void UpdateAudio()
  {
    float newPitch = dead || !Helper.Sound() ? 0 : 1;
    // Closes 10% of the gap per frame, so from 0 toward 1 the pitch goes 0.1, 0.19, 0.271.
    musicAudioSource.pitch += (newPitch - musicAudioSource.pitch) * 0.1f;
  }

  void UpdateBackground()
  {
    // Only RGB is eased; alpha keeps the camera's own value.
    float speed = dead ? 0.1f : 0.05f;
    Color color = Camera.main.backgroundColor;
    color.r += (targetColor.r - color.r) * speed;
    color.g += (targetColor.g - color.g) * speed;
    color.b += (targetColor.b - color.b) * speed;
    Camera.main.backgroundColor = color;
  }

  void Kill(int scene)
  {
    if (dead)
      return;

    dead = true;
    // Set only for scenes 0 and 5.
    Helper.SharedInstance().reverseShakyCamDirection = scene == 0 || scene == 5;

    // StartCoroutine runs LoadScene up to its yield at once, so async is set before DelayLoadScene
    // fires.
    StartCoroutine("LoadScene", scene);
    
    shakyCam.Kill(Color.clear);

    // Entering scene 1 restarts the music from 0; any other target keeps the current playback time
    // for the next screen.
    if (scene == 1)
      Helper.SharedInstance().menuMusicTime = 0;
    else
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
