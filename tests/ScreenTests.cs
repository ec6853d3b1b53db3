/*
 * Drives whole scenes as a player would: Engine.Load opens a scene, Run sends commands ("wait N"
 * frames, "tap" a button, "escape"), and Engine.Step advances single frames. The tests then check
 * the shown text, the current scene number, the saved scores and the boards. As used here, scene 0
 * is the main menu, 1 the game, 2 settings, and 4 the line-chaser menu. Steer plays Gatecrasher by
 * holding arrow keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the scenes as the example joins them.
/// </summary>
public class ScreenTests : SceneTest
{
	/// <summary>
	/// After 7 then 3, both scores show; after 3 then 7 the last equals the best and is hidden; a
	/// single 0 hides both.
	/// </summary>
	[Theory]
	[InlineData(new[] { 7, 3 }, "7", "3")]
	[InlineData(new[] { 3, 7 }, "7", null)]
	[InlineData(new[] { 0 }, null, null)]
	public void MainMenuShowsTheSavedScores(int[] scores, string best, string last)
	{
		foreach (int score in scores)
			Helper.UpdateBest(score, Helper.GameType.Gatecrasher);

		Engine.Load(0);
		Run("wait 60");

		Assert.Equal(best, Text("bestContainer/Score"));
		Assert.Equal(last, Text("lastContainer/Score"));
	}

	[Theory]
	[InlineData("playButton", 1)]
	[InlineData("lineChaserButton", 4)]
	[InlineData("settingsButton", 2)]
	public void MainMenuButtonsOpenTheirScenes(string button, int scene)
	{
		Engine.Load(0);
		Run("wait 20");
		// The line-chaser button eases back the 50 degrees of its tilt, not the long way round.
		Assert.InRange(Mathf.DeltaAngle(0, Find<Menu>().lineChaserButton.transform.localEulerAngles.z), -50f, -1f);
		Run("wait 40", "tap " + button, "wait 10");

		Assert.Equal(scene, Engine.scene);
		// Only the play button is checked to set Gatecrasher.
		if (scene == 1)
			Assert.Equal(Helper.GameType.Gatecrasher, Helper.SharedInstance().gameType);
	}

	[Fact]
	public void GatecrasherRunCountsGatesRaisesTheLevelAndEndsOnAHit()
	{
		Helper.SharedInstance().gameType = Helper.GameType.Gatecrasher;
		Engine.Load(1);
		Game game = Find<Game>();
		Score score = game.scoreContainer;
		// Steer's running estimate, in degrees, of how far the held keys have turned the player.
		float target = 0;

		// By z 121 four gates have been counted.
		Steer(game, ref target, 0, () => game.player.transform.position.z > 121);
		Assert.Equal("4", score.gatesTextOne.text);

		Steer(game, ref target, 0, () => score.levelTextOne.text == "2");
		Assert.Equal("10", score.gatesTextOne.text);
		Assert.False(game.dead);

		// An offset of 180 steers to the far side of each opening, so the player hits.
		Steer(game, ref target, 180, () => game.dead);
		// The return to the menu comes between 119 and 120 frames after death: the scene is still
		// 1 after 118 and is 0 after 120.
		Run("wait 118");
		Assert.Equal(1, Engine.scene);
		Run("wait 2");

		Assert.Equal(0, Engine.scene);
		// The level reached, 2, is the score saved and sent to the level board.
		Assert.Equal(2, Helper.Best(Helper.GameType.Gatecrasher));
		Assert.Equal(2, Social.boards["YOUR_LEVEL_LEADERBOARD_ID"]);
		// The menu needs one more frame to show the new best.
		Run("wait 1");
		Assert.Equal("2", Text("bestContainer/Score"));
	}

	/// <summary>
	/// Holds the arrow keys, frame by frame, toward the opening of the next obstacle ahead (or
	/// offset from it) until done.
	/// </summary>
	static void Steer(Game game, ref float target, float offset, System.Func<bool> done)
	{
		// Capped at 1000 frames; if done() is still false by then, the assertion below fails.
		for (int frame = 0; frame < 1000 && !done(); frame++)
		{
			float z = game.player.transform.position.z;
			// The nearest active obstacle still counts until the player is 0.5 past it.
			Obstacle next = Engine.objects.Select(gameObject => gameObject.GetComponent<Obstacle>())
				.Where(obstacle => obstacle != null && obstacle.gameObject.activeInHierarchy && obstacle.transform.position.z + 0.5f > z)
				.OrderBy(obstacle => obstacle.transform.position.z).FirstOrDefault();
			Input.keysHeld.Clear();
			if (next == null)
			{
				Engine.Step();
				continue;
			}

			// The steering tolerance either side of the opening: ±10 degrees for gates, ±70 for
			// helices.
			float window = next.type == Obstacle.Type.Gate ? 10 : 70;
			float turn = next.anglesTarget.x + offset;
			// Shifts the opening by whole turns to the copy nearest target. With turn 30 and
			// target 700, 670 / 360 = 1.86 rounds to 2, so centre = 750.
			float centre = turn + 360 * System.MathF.Round((target - turn) / 360);

			if (target < centre - window)
				Input.keysHeld.Add(KeyCode.RightArrow);
			else if (target > centre + window)
				Input.keysHeld.Add(KeyCode.LeftArrow);
			// The estimate moves 8 degrees for each frame a key is held.
			target += Input.keysHeld.Contains(KeyCode.RightArrow) ? 8 : Input.keysHeld.Contains(KeyCode.LeftArrow) ? -8 : 0;

			Engine.Step();
		}

		// Releases the keys so later commands start with none held.
		Input.keysHeld.Clear();
		Assert.True(done());
	}

	[Fact]
	public void LineChaserMenuShowsItsTimesAndStartsOrLeaves()
	{
		Helper.UpdateBest(30, Helper.GameType.Linechaser);
		Helper.UpdateBest(12, Helper.GameType.Linechaser);
		Engine.Load(4);
		Run("wait 60");

		Assert.Equal("30", Text("bestContainer/Score"));
		Assert.Equal("12", Text("lastContainer/Score"));

		// Set to Gatecrasher first, so the check below shows that play switches the mode to
		// Linechaser.
		Helper.SharedInstance().gameType = Helper.GameType.Gatecrasher;
		Run("tap playButton", "wait 10");
		Assert.Equal(1, Engine.scene);
		Assert.Equal(Helper.GameType.Linechaser, Helper.SharedInstance().gameType);

		Engine.Load(4);
		Run("wait 60", "tap backButton", "wait 10");
		Assert.Equal(0, Engine.scene);
	}

	[Fact]
	public void LineChaserRunCountsTimeAndEndsOnALine()
	{
		Helper.SharedInstance().gameType = Helper.GameType.Linechaser;
		Engine.Load(1);
		Game game = Find<Game>();
		Run("wait 150");

		Assert.Equal("2", game.scoreContainer.levelTextOne.text);
		Assert.Equal("time", game.scoreContainer.levelTitle.text);
		Assert.False(game.scoreContainer.gatesContainer.activeSelf);

		for (int frame = 0; frame < 3600 && !game.dead; frame++)
			Engine.Step();
		// Reads the time at death, before the scene changes.
		int time = int.Parse(game.scoreContainer.levelTextOne.text);
		Run("wait 118");
		Assert.Equal(1, Engine.scene);
		Run("wait 2");

		// A Linechaser run returns to its own menu, scene 4, not the main menu.
		Assert.Equal(4, Engine.scene);
		Assert.True(time >= 2);
		Assert.Equal(time, Helper.Best(Helper.GameType.Linechaser));
		Assert.Equal(time, Social.boards["YOUR_TIME_LEADERBOARD_ID"]);
	}

	[Fact]
	public void SettingsToggleSoundShowTheBoardAndLeave()
	{
		Engine.Load(2);
		Run("wait 60", "tap soundButton");
		Assert.False(Helper.Sound());
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));

		// While signed in, tapping scores prints the boards.
		Assert.Contains("leaderboards:", Printed("tap scoresButton"));

		Social.localUser.refuseSignIn = true;
		Social.localUser.Authenticate(success => { });
		Assert.DoesNotContain("leaderboards:", Printed("tap scoresButton"));
		// With sign-in allowed again, this tap prints no boards but leaves the user authenticated.
		Social.localUser.refuseSignIn = false;
		Assert.DoesNotContain("leaderboards:", Printed("tap scoresButton"));
		Assert.True(Social.localUser.authenticated);

		Run("tap creditsButton", "wait 10");
		Assert.Equal(3, Engine.scene);

		Engine.Load(2);
		Run("wait 60", "tap quitButton", "wait 10");
		Assert.Equal(0, Engine.scene);

		Engine.Load(2);
		// Escape also returns to the main menu.
		Run("wait 60", "escape", "wait 10");
		Assert.Equal(0, Engine.scene);
	}
}
