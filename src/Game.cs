/*
 * Runs one play session in either game mode, moving the player forward every frame and steering it
 * from arrow keys or taps on either screen half. In Gatecrasher, gate and helix obstacles are
 * placed one after another along z from reusable pools. Each one is positioned and tinted relative
 * to the one placed before it, which is held in lastObstacle, and passing one updates the score
 * display. In Linechaser, two lines turn ahead of the player, and the line angles recorded each
 * frame are checked once the player reaches the depth where they were recorded. Both modes end in
 * Kill, which reports the score, stops play and switches scene after a two-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{        
    public GameObject playerContainer;
    public GameObject obstacleContainer;
    public GameObject backgroundContainer;
    public Score scoreContainer;
    public Tutorial tutorialContainer;
    public GameObject lineContainer;
    public GameObject lineContainerTwo;
    public Player player;
    public ReusablePrefab gatePrefab;
    public ReusablePrefab helixPrefab;
    public ReusablePrefab backgroundPrefab;
    public ShakyCam shakyCam;
    public AudioSource musicAudioSource;
    public AudioSource helixAudioSource;
    /// <summary>
    /// Read once in Start; it decides whether music plays and whether the helix track restarts on
    /// entering a helix.
    /// </summary>
    private bool soundEnabled;
    /// <summary>
    /// True between passing a helix's Start and End segments; UpdateAudio uses it to muffle the
    /// music and bring in the helix track.
    /// </summary>
    public bool inHelix;
    /// <summary>
    /// Both obstacle pools merged so a single loop can detect passed obstacles and kill them all.
    /// </summary>
    private Obstacle[] allObstacles;
    /// <summary>
    /// Z rotation in degrees; it eases toward playerRotationTarget, which input moves.
    /// </summary>
    private float playerRotation;
    private float playerRotationTarget;
    /// <summary>
    /// With the starting gap of 180 the second line sits at 90, leaving the player at 0 midway
    /// between the lines.
    /// </summary>
    private float lineRotation = -90f;
    private float lineRotationTarget = -90f;
    /// <summary>
    /// Degrees per frame added to lineRotationTarget during the current phase.
    /// </summary>
    private float lineDirection;
    /// <summary>
    /// Frames left before the next line phase is chosen.
    /// </summary>
    private int lineDelay;
    /// <summary>
    /// Parallel queues with one entry per frame; the same index in each list describes the same
    /// frame.
    /// </summary>
    List<float> lineAngles = new List<float>();
    List<float> linePositions = new List<float>();
    List<float> lineTwoAngles = new List<float>();
    private float lineGap = 180f;
    private float lineGapTarget = 180f;
    private float lineTime;
    /// <summary>
    /// Spacing from the last placed obstacle to the next; the first obstacle is placed at z 120.
    /// </summary>
    private float nextObstacleDistance = 120f;
    private int level = 1;
    /// <summary>
    /// Gatecrasher: gates left before the next helix. Linechaser: phases left before the level
    /// rises.
    /// </summary>
    private int gates = 5;    
    /// <summary>
    /// Level reached at the last passed helix end; this is the Gatecrasher score reported on death.
    /// </summary>
    private int score = 1;
    private Obstacle lastObstacle;
    public bool dead;
    /// <summary>
    /// Set by LoadScene and activated by DelayLoadScene.
    /// </summary>
    private AsyncOperation async;
    private Helper.GameType gameType;
            
    // Use this for initialization
    void Start ()
    {
        Helper.SharedInstance();
        
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and every child already in the scene is removed before the pools are built.
        for (int i = 0; i < obstacleContainer.transform.childCount; i++)
            Destroy(obstacleContainer.transform.GetChild(i).gameObject);
        
        for (int i = 0; i < backgroundContainer.transform.childCount; i++)
            Destroy(backgroundContainer.transform.GetChild(i).gameObject);
                    
        System.GC.Collect();

        // A helix takes eight helix objects at once, so the helix pool must hold at least eight.
        gatePrefab.CreateGameObjects(10, obstacleContainer.transform);
        helixPrefab.CreateGameObjects(10, obstacleContainer.transform);

        // Gates fill the first slots of allObstacles and helix segments the rest.
        int count = gatePrefab.gameObjects.Length + helixPrefab.gameObjects.Length;
        allObstacles = new Obstacle[count];

        int index = 0;
        for (int i = 0; i < gatePrefab.gameObjects.Length; i++)
        {
            allObstacles[index] = gatePrefab.gameObjects[i].GetComponent<Obstacle>();
            index++;
        }

        for (int i = 0; i < helixPrefab.gameObjects.Length; i++)
        {
            allObstacles[index] = helixPrefab.gameObjects[i].GetComponent<Obstacle>();
            index++;
        }

        backgroundPrefab.CreateGameObjects(20, backgroundContainer.transform);
        player.game = this;
        shakyCam.size = new Vector2(5f, 5f);

        gameType = Helper.SharedInstance().gameType;

        // Linechaser starts at level 0 with no gates left, so the first UpdateLines frame rolls
        // straight over to level 1 and sets the first gap target.
        if (gameType == Helper.GameType.Linechaser)
        {
            ColorizeLines(true);
            scoreContainer.SetTime((int)lineTime);
            level = 0;
            gates = 0;            
            musicAudioSource.clip = (AudioClip) Resources.Load("Audio/musician_nightclub");
            musicAudioSource.volume = 0.7f;
            Camera.main.backgroundColor = Helper.SharedInstance().lineBackgroundColor;
        }
        else
        {
            
            lineContainer.SetActive(false);
            lineContainerTwo.SetActive(false);
            scoreContainer.SetLevel(level);
            scoreContainer.SetGates(gates);
        }   
        
        soundEnabled = Helper.Sound();

        if (soundEnabled)
        {
            musicAudioSource.Play();
            helixAudioSource.Play();
        }
    }   

    /// <summary>
    /// Called every Gatecrasher frame. Once gates reaches 0 the next placement is a helix, which
    /// refills gates. Both Add methods return false without changing anything when their pool has
    /// nothing free, so placement simply retries next frame.
    /// </summary>
    private void AddObstacle()
    {
        if (gates <= 0)
            AddHelix();
        else
            AddGate();
    }

    /// <summary>
    /// gates is decremented before it is stored, so a level with 5 gates tags them 4, 3, 2, 1, 0,
    /// which is the remaining count the score shows when each is passed.
    /// </summary>
    private bool AddGate()
    {
        if (!gatePrefab.NextAvailable())
            return false;
                
        gates--;
        GameObject instance = gatePrefab.NextGameObject();
        Obstacle obstacle = instance.GetComponent<Obstacle>();
        obstacle.level = level;
        obstacle.gate = gates;
        obstacle.type = Obstacle.Type.Gate;
        obstacle.section = Obstacle.Section.None;
        obstacle.anglesTarget.x = 135f;

        // Level 1 gives speed 0, so there is no spin. Level 3 gives base 1, then a random
        // magnitude between 0.25 and 1 with a random sign; the integer Range returns 0 to 99, so
        // below 50 is half the cases.
        float rotationSpeed = (level - 1f) * 0.5f;
        rotationSpeed = Mathf.Max(rotationSpeed, 0f);
        rotationSpeed = Random.Range(rotationSpeed * 0.25f, rotationSpeed);
        rotationSpeed = Random.Range(0, 100) < 50 ? rotationSpeed : -rotationSpeed;
        obstacle.rotationSpeed = rotationSpeed;

        // Only the very first obstacle keeps the default 135-degree angle; later gates start at a
        // random angle.
        if (lastObstacle != null)
            obstacle.anglesTarget.x = Random.Range(0f, 360f);

        // This is the spacing to the following obstacle; it is stored in nextObstacleDistance
        // after this gate is placed.
        float distance = obstacle.NextDistance();

        // Level 3 starts with 15 gates (5 + 2 * 5), tagged 14 down to 0, so gates >= 5 covers the
        // first ten. These alternate 60 degrees either side of 135 with ±10 jitter and do not
        // spin; all but gate 5 use 67% spacing.
        if (level == 3 && gates >= 5)
        {
            float xAngle = (gates % 2 == 0) ? 60f : -60f;
            xAngle += Random.Range(-10f, 10f);
            obstacle.anglesTarget.x = 135f + xAngle;
            obstacle.rotationSpeed = 0f;

            if (gates > 5)
                distance *= 0.67f;
        }

        // Level 6 starts with 30 gates (5 + 5 * 5), tagged 29 down to 0, so the first ten
        // alternate around 315 and, except gate 20, use half spacing.
        if (level == 6 && gates >= 20)
        {
            float xAngle = (gates % 2 == 0) ? 60f : -60f;
            xAngle += Random.Range(-10f, 10f);
            obstacle.anglesTarget.x = 315f + xAngle;
            obstacle.rotationSpeed = 0f;

            if (gates > 20)
                distance *= 0.5f;
        }
        
        // From level 7 on, spacing shrinks by another tenth per level, reaching half at level 11
        // and beyond.
        if (level == 7)               
            distance *= 0.9f;

        if (level == 8)
            distance *= 0.8f;

        if (level == 9)
            distance *= 0.7f;

        if (level == 10)
            distance *= 0.6f;

        if (level >= 11)
            distance *= 0.5f;

        instance.transform.eulerAngles = obstacle.anglesTarget;
        ConfigureObstacle(obstacle, false);
        nextObstacleDistance = distance;
        return true;
    }

    /// <summary>
    /// Needs an obstacle already placed, so a run always opens with a gate, and eight free
    /// segments; otherwise it returns false and retries. Gates are refilled from the level being
    /// finished, so leaving level 1 gives 10. The level then rises, so every segment carries the
    /// new level and its gate count.
    /// </summary>
    private bool AddHelix()
    {
        if (lastObstacle == null)
            return false;
        
        int segments = 8;
        if (!helixPrefab.Available(segments))
            return false;

        gates = 5 + (level * 5);
        level++;
        
        // One mirror direction applies to all eight segments.
        float direction = (Random.Range(0, 100) > 50) ? 1f : -1f;

        for (int i = 0; i < segments; i++)
        {
            GameObject instance = helixPrefab.NextGameObject();
            Obstacle obstacle = instance.GetComponent<Obstacle>();
            obstacle.level = level;
            obstacle.gate = gates;
            obstacle.type = Obstacle.Type.Helix;

            // UpdateObstacles reacts only to the Start and End sections. The End segment is placed
            // but made inactive; passing is judged by its z position alone, so it still triggers
            // the end of the helix.
            if (i == 0)            
            {
                obstacle.section = Obstacle.Section.Start;
            }
            else if (i == segments - 1)
            {
                obstacle.section = Obstacle.Section.End;
                instance.gameObject.SetActive(false);
            }
            else
            {
                obstacle.section = Obstacle.Section.Middle;
            }            

            Vector3 scale = instance.transform.localScale;
            scale.x *= direction;
            instance.transform.localScale = scale;

            // Segments alternate between 90 and 270 degrees about x.
            float xAngle = (i % 2 == 0) ? 90f : 270f;
            obstacle.anglesTarget.x = xAngle;
            instance.transform.eulerAngles = obstacle.anglesTarget;

            // Segments after the first each shift hue 5 degrees from the one before, 35 degrees
            // across the helix.
            ConfigureObstacle(obstacle, i != 0);
            // Every segment overwrites the spacing, so the last segment's value decides where the
            // next gate goes.
            nextObstacleDistance = obstacle.NextDistance();
        }

        return true;
    }

    /// <summary>
    /// Places the obstacle nextObstacleDistance beyond the previous one; for example, a previous
    /// obstacle at z 300 with distance 40 puts this one at 340. passed is cleared so a reused
    /// pooled object counts again.
    /// </summary>
    private void ConfigureObstacle(Obstacle obstacle, bool incrementHue)
    {    
        float obstacleZ = nextObstacleDistance;
        if (lastObstacle != null)        
            obstacleZ += lastObstacle.transform.position.z;
                
        Vector3 position = obstacle.transform.position;
        position.z = obstacleZ;
        obstacle.transform.position = position;
        obstacle.passed = false;

        // The first obstacle sets the palette for the player, score and tutorial. Every later one
        // copies the previous obstacle's colour, shifting its hue when asked.
        if (lastObstacle == null)
        {
            player.Colorize(obstacle);
            scoreContainer.Colorize(obstacle);
            tutorialContainer.Colorize(obstacle);
        }
        else
        {
            float h = 0;
            float s = 0;
            float v = 0;
            ColorHue.ColorToHSV(lastObstacle.GetComponent<MeshRenderer>().material.color, out h, out s, out v);

            if (incrementHue)
            {
                // Wraps the hue, e.g. 358 + 5 = 363 becomes 3.
                h += 5f;
                while (h >= 360f)
                    h -= 360;
            }

            obstacle.GetComponent<MeshRenderer>().material.color = ColorHue.ColorFromHSV(h, s, v, 1f);
        }

        lastObstacle = obstacle;
    }

    /// <summary>
    /// Audio is updated before the dead check so the fade-outs keep running after death, while
    /// movement and spawning stop.
    /// </summary>
    void Update()
    {
        UpdateAudio();

        if (dead)
            return;

        UpdatePlayer();

        if (gameType == Helper.GameType.Linechaser)
        {
            UpdateLines();
        }
        else
        {
            UpdateObstacles();
        }

        UpdateBackground();

        // Escape ends the round through the same Kill path as a crash, using a clear colour.
        if (Input.GetKeyDown(KeyCode.Escape))
            Kill(Color.clear);
    }

    private void UpdatePlayer()
    {
        // Scales per-frame amounts to a 60 fps frame: the factor is 1 at 60 fps and 2 at 30 fps.
        // Turning is therefore 8 degrees, and forward motion 1 unit, per sixtieth of a second at
        // any frame rate.
        float normalisedDeltaTime = Time.deltaTime / (1f / 60f);
        float playerRotationAmount = 8f * normalisedDeltaTime;
        float playerSpeedAmount = 1f * normalisedDeltaTime;

        if (Input.GetKey(KeyCode.LeftArrow))
        {    
            playerRotationTarget -= playerRotationAmount;
            tutorialContainer.leftPressed = true;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {    
            playerRotationTarget += playerRotationAmount;
            tutorialContainer.rightPressed = true;
        }

        // Keys and touch add independently, so holding both at once doubles the turn rate.
        if (Input.GetMouseButton(0))
        {                       
            if (Input.mousePosition.x < Screen.width * 0.5)
            {
                playerRotationTarget -= playerRotationAmount;
                tutorialContainer.leftPressed = true;
            }
            else
            {
                playerRotationTarget += playerRotationAmount;
                tutorialContainer.rightPressed = true;
            }
        }

        // Closes 12.5% of the remaining gap each frame; this easing is not scaled by delta time.
        playerRotation += (playerRotationTarget - playerRotation) * 0.125f;
        Vector3 eulerAngles = playerContainer.transform.eulerAngles;
        eulerAngles.z = playerRotation;
        playerContainer.transform.eulerAngles = eulerAngles;

        Vector3 position = playerContainer.transform.position;
        position.z += playerSpeedAmount;
        playerContainer.transform.position = position;

        Vector3 localEulerAngles = player.transform.localEulerAngles;
        // Banks the ship by half the lag between actual and target rotation: a target 16 ahead of
        // a rotation of 0 gives a -8 degree tilt, which fades as the rotation catches up.
        localEulerAngles.y = (playerRotation - playerRotationTarget) * 0.5f;
        player.transform.localEulerAngles = localEulerAngles;
    }
    
    private void UpdateLines()
    {
        lineTime += Time.deltaTime;

        // When the frame countdown expires, a new phase starts. Every fifth phase raises the
        // level, stops the turning and sets a new gap target for 120 frames; the other phases pick
        // a turn rate and last 60 to 119 frames.
        lineDelay--;
        if (lineDelay <= 0)
        {
            --gates;

            if (gates <= 0)
            {
                gates = 5;
                level++;
                lineDirection = 0;

                // The gap range narrows with level: level 1 picks 170 to 250 degrees, level 5
                // picks 130 to 170, and from level 9 both bounds clamp to 90.
                float min = 180f - level * 10f;
                min = Mathf.Max(min, 90f);
                float max = 270f - level * 20f;
                max = Mathf.Max(max, 90f);
                lineGapTarget = Random.Range(min, max);
               
                lineDelay = 120;
            }
            else
            {
                // Turn rate in degrees per frame: level 1 picks 2 to 4, and from level 7 both
                // bounds sit at the cap of 8.
                float min = 1f + level * 1f;
                min = Mathf.Min(min, 8f);
                float max = 2f + level * 2f;
                max = Mathf.Min(max, 8f);
                float amount = Random.Range(min, max);

                if (Random.Range(0, 100) > 50)
                    amount = -amount;

                lineDirection = amount;
                lineDelay = Random.Range(60, 120);
            }
        }

        // The target moves at lineDirection per frame while the actual rotation eases 2.5% toward
        // it, so turns start and stop smoothly.
        lineRotationTarget += lineDirection;
        lineRotation += (lineRotationTarget - lineRotation) * 0.025f;
        Vector3 eulerAngles = lineContainer.transform.eulerAngles;
        eulerAngles.z = lineRotation;
        lineContainer.transform.eulerAngles = eulerAngles;
        
        lineGap += (lineGapTarget - lineGap) * 0.01f;
              
        // The second line's angle is the first line's rotation plus the current gap.
        eulerAngles.z += lineGap;
        lineContainerTwo.transform.eulerAngles = eulerAngles;
                
        // For the first second the lines ease toward a point 100 units ahead; after that a lag of
        // 1 pins them exactly 100 ahead.
        float lineLag = 0.1f;
        if (lineTime > 1f)
            lineLag = 1f;

        float zPos = playerContainer.transform.position.z + 100f;
        Vector3 position = lineContainer.transform.position;
        position.z += (zPos - position.z) * lineLag;
        lineContainer.transform.position = position;

        Vector3 positionTwo = lineContainerTwo.transform.position;
        positionTwo.z = position.z;
        lineContainerTwo.transform.position = positionTwo;
        
        // Records this frame's line depth and angles. The oldest record is checked once the player
        // reaches its z, so collisions are judged against the angles the lines had at that depth,
        // about 100 frames earlier at full speed.
        linePositions.Add(lineContainer.transform.position.z);
        lineAngles.Add(lineRotation);
        lineTwoAngles.Add(lineRotation + lineGap);

        float linePosition = linePositions[0];
        float lineAngle = lineAngles[0];
        float lineTwoAngle = lineTwoAngles[0];

        // The player must stay at least 2.5 degrees inside both lines. Crossing either one kills
        // the player, using that line's ship colour.
        if (linePosition <= playerContainer.transform.position.z)
        {
            float angle = playerRotation;
            float tolerance = 2.5f;

            if (angle < lineAngle + tolerance)
            {                                
                Color color = lineContainer.transform.Find("Line")
                                            .Find("Ship")
                                            .GetComponent<MeshRenderer>()
                                            .material.color;
                Kill(color);
            }
            else if (angle > lineTwoAngle - tolerance)
            {                
                Color color = lineContainerTwo.transform.Find("Line")
                                            .Find("Ship")
                                            .GetComponent<MeshRenderer>()
                                            .material.color;
                Kill(color);
            }
                        
            // One record is consumed per frame to match the one added, so the queue length stays
            // steady once the player catches up.
            linePositions.RemoveAt(0);
            lineAngles.RemoveAt(0);
            lineTwoAngles.RemoveAt(0);
        }

        ColorizeLines(false);
        scoreContainer.SetTime((int)lineTime);
    }           

    /// <summary>
    /// Hue drifts 2 degrees per second from lineMenuColorHue, wrapped into 0–360, keeping the
    /// trail's saturation and value. The lines are offset by -50 and +130, which puts them 180
    /// degrees apart; at time 0 a hue of 40 gives lines at 350 and 170. The tutorial is tinted only
    /// on the first call.
    /// </summary>
    private void ColorizeLines(bool firstTime)
    {
        float hue = Helper.lineMenuColorHue + (lineTime * 2f);
        float h = 0;
        float s = 0;
        float v = 0;
        ColorHue.ColorToHSV(player.trail.material.color, out h, out s, out v);
        h = hue;

        while (h >= 360f)
            h -= 360f;

        while (h < 0f)
            h += 360f;
        
        Color color = ColorHue.ColorFromHSV(h, s, v, 1f);

        Color calculatedColor = Helper.IncrementHueWithColor(color, -50f);
        lineContainer.transform.Find("Line").Find("Ship").GetComponent<MeshRenderer>().material.color = calculatedColor;
        lineContainer.transform.Find("Line").Find("Trail").GetComponent<TrailRenderer>().material.color = calculatedColor;

        Color calculatedColorTwo = Helper.IncrementHueWithColor(color, 130f);
        lineContainerTwo.transform.Find("Line").Find("Ship").GetComponent<MeshRenderer>().material.color = calculatedColorTwo;
        lineContainerTwo.transform.Find("Line").Find("Trail").GetComponent<TrailRenderer>().material.color = calculatedColorTwo;

        scoreContainer.Colorize(color);

        if (firstTime)
            tutorialContainer.Colorize(color);
        
        player.Colorize(color);
    }
    
    /// <summary>
    /// At most one newly passed obstacle is handled per frame. The break leaves the others
    /// unmarked, so they are picked up on later frames. A placement is then attempted every frame,
    /// so track is added as fast as pooled objects come free.
    /// </summary>
    private void UpdateObstacles()
    { 
        for (int i = 0; i < allObstacles.Length; i++)
        {
            Obstacle obstacle = allObstacles[i];
            
            if (JustPassedObstacle(obstacle))
            {
                if (obstacle.type == Obstacle.Type.Helix)
                {
                    if (obstacle.section == Obstacle.Section.Start)
                    {
                        // Entering a helix muffles the music through UpdateAudio and restarts the
                        // helix track from its beginning.
                        inHelix = true;

                        if (soundEnabled)
                        {
                            helixAudioSource.Stop();
                            helixAudioSource.Play();
                        }
                    }
                    else if (obstacle.section == Obstacle.Section.End)
                    {
                        // The display takes the level and gate count stored when the helix was
                        // built, and the level becomes the score.
                        inHelix = false;
                        scoreContainer.SetLevel(obstacle.level);
                        scoreContainer.SetGates(obstacle.gate);
                        
                        score = obstacle.level;
                    }
                    
                    player.Colorize(obstacle);
                    scoreContainer.Colorize(obstacle);
                }
                else if (obstacle.type == Obstacle.Type.Gate)
                {
                    scoreContainer.SetGates(obstacle.gate);
                }                

                break;
            }
        }
                
        AddObstacle();        
    }

    /// <summary>
    /// Returns true only on the first check after the obstacle's z falls behind the player's. From
    /// then on passed blocks repeats until ConfigureObstacle places the object again.
    /// </summary>
    private bool JustPassedObstacle(Obstacle obstacle)
    {
        if (obstacle.passed)
            return false;
            
        if (obstacle.transform.position.z >= player.transform.position.z)
            return false;

        obstacle.passed = true;
        return true;
    }

    /// <summary>
    /// Places at most one background per frame, whenever the pool has one free. Each goes 60 local
    /// units beyond the previous one, and the first goes at 0. Its hue is the trail's hue minus 90.
    /// </summary>
    private void UpdateBackground()
    {
        if (!backgroundPrefab.NextAvailable())
            return;

        float z = 0f;
        if (backgroundPrefab.lastGameObject != null)        
            z = backgroundPrefab.lastGameObject.transform.localPosition.z + 60f;

        GameObject instance = backgroundPrefab.NextGameObject();
        Background background = instance.GetComponent<Background>();
        background.game = this;

        Vector3 position = background.transform.localPosition;
        position.z = z;
        background.transform.localPosition = position;

        float h = 0;
        float s = 0;
        float v = 0;
        ColorHue.ColorToHSV(player.trail.material.color, out h, out s, out v);
        h -= 90;
        background.Configure(h);  
    }

    /// <summary>
    /// Eases values once per frame. The filter cutoff moves 20% toward 2000 Hz inside a helix or
    /// after death, and toward 22000 otherwise. After death, pitch and volume lose 2% per frame.
    /// The helix track fades 5% per frame toward full volume only while in a helix and alive.
    /// </summary>
    private void UpdateAudio()
    {
        float lowPassFreq = 22000f;
        if (inHelix || dead)
            lowPassFreq = 2000f;

        AudioLowPassFilter lowPassFilter = musicAudioSource.GetComponent<AudioLowPassFilter>();
        lowPassFilter.cutoffFrequency += (lowPassFreq - lowPassFilter.cutoffFrequency) * 0.2f;
        
        if (dead)
        {
            musicAudioSource.pitch += (0f - musicAudioSource.pitch) * 0.02f;
            musicAudioSource.volume += (0f - musicAudioSource.volume) * 0.02f;
        }

        float vol = (inHelix && !dead) ? 1f : 0f;
        helixAudioSource.volume += (vol - helixAudioSource.volume) * 0.05f;
    }

    private void LateUpdate()
    {
    }

    /// <summary>
    /// The colour is taken from the collided object's parent, so colliders that can be hit must sit
    /// under an object with a MeshRenderer.
    /// </summary>
    public void HandleShipCollision(Collision collision)
    {       
        Color enemyColor = collision.gameObject.transform.parent
                                        .GetComponent<MeshRenderer>()
                                        .material.color;        
        Kill(enemyColor);
    }

    private void Kill(Color obstacleColor)
    {
        // Escape, the lines and collisions can all call this; the guard makes the rest run only
        // once.
        if (dead)
            return;

        dead = true;
        
        Helper.SharedInstance().reverseShakyCamDirection = true;

        // The Linechaser score is whole seconds survived; the Gatecrasher score is the level at
        // the last helix end, starting at 1.
        if (gameType == Helper.GameType.Linechaser)
        {            
            Helper.UpdateBest((int)lineTime, Helper.GameType.Linechaser);
            Leaderboards.SharedInstance().ReportScore((int)lineTime, Helper.GameType.Linechaser);
        }
        else
        {            
            Helper.UpdateBest(score, Helper.GameType.Gatecrasher);
            Leaderboards.SharedInstance().ReportScore(score, Helper.GameType.Gatecrasher);
        }

        player.Kill();
                
        for (int i = 0; i < allObstacles.Length; i++)
        {
            Obstacle obstacle = allObstacles[i];
            obstacle.Kill();
        }

        lineContainer.SetActive(false);
        lineContainerTwo.SetActive(false);

        shakyCam.Kill(obstacleColor);
        scoreContainer.Kill();
        tutorialContainer.Kill();
                
        int scene = 0;
        
        switch (gameType)
        {
            case Helper.GameType.Gatecrasher:
                scene = 0;
                break;

            case Helper.GameType.Linechaser:
                scene = 4;
                break;
        }

        // StartCoroutine runs LoadScene up to its first yield at once, so async is set before
        // DelayLoadScene fires two seconds later. The scene loads in the background but is
        // switched to only then.
        StartCoroutine("LoadScene", scene);
        Invoke("DelayLoadScene", 2f);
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
