/*
 * Checks the helper rules directly, without running scenes: Helper's saved sound flag, scores and
 * hue arithmetic, the ColorHue round trip, Obstacle spacing, ReusablePrefab availability and which
 * scores Leaderboards sends. Each test inherits SceneTest's fresh prefs file, cleared boards and
 * signed-in user.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
	[Fact]
	public void HelperKeepsBestAndLastPerModeAndStoresSoundInverted()
	{
		// A fresh prefs file reads as sound on; after one toggle the stored "Sound" is 1 while
		// Sound() is false, so the flag is kept inverted.
		Assert.True(Helper.Sound());
		Helper.ToggleSound();
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.False(Helper.Sound());

		// After 5 then 3, best keeps 5 and last becomes 3; the Linechaser score is kept apart from
		// the Gatecrasher scores.
		Helper.UpdateBest(5, Helper.GameType.Gatecrasher);
		Helper.UpdateBest(3, Helper.GameType.Gatecrasher);
		Helper.UpdateBest(4, Helper.GameType.Linechaser);

		Assert.Equal(5, Helper.Best(Helper.GameType.Gatecrasher));
		Assert.Equal(3, Helper.Last(Helper.GameType.Gatecrasher));
		Assert.Equal(4, Helper.Best(Helper.GameType.Linechaser));
		Assert.Equal(4, Helper.Last(Helper.GameType.Linechaser));
	}

	[Fact]
	public void HuesWrapAndColoursSurviveHsv()
	{
		// 350 + 20 = 370 wraps to 10, and 10 − 20 = −10 wraps to 350.
		Assert.Equal(10f, Helper.IncrementHue(350f, 20f));
		Assert.Equal(350f, Helper.IncrementHue(10f, -20f));

		Color color = new Color(0.2f, 0.6f, 0.4f);
		ColorHue.ColorToHSV(color, out float h, out float s, out float v);
		// Green 0.6 is the largest and red 0.2 the smallest, so hue = 120 + 60 · (0.4 − 0.2) /
		// (0.6 − 0.2) = 150.
		Assert.Equal(150f, h, 3);
		Color back = ColorHue.ColorFromHSV(h, s, v, 1f);
		Assert.Equal(color.r, back.r, 4);
		Assert.Equal(color.g, back.g, 4);
		Assert.Equal(color.b, back.b, 4);

		// 150 + 240 = 390 wraps to 30.
		Color shifted = Helper.IncrementHueWithColor(color, 240f);
		ColorHue.ColorToHSV(shifted, out h, out s, out v);
		Assert.Equal(30f, h, 3);
	}

	[Theory]
	[InlineData(Obstacle.Type.Gate, Obstacle.Section.None, 50f)]
	[InlineData(Obstacle.Type.Helix, Obstacle.Section.Start, 22f)]
	[InlineData(Obstacle.Type.Helix, Obstacle.Section.Middle, 22f)]
	[InlineData(Obstacle.Type.Helix, Obstacle.Section.End, 72f)]
	public void NextDistanceFollowsTypeAndSection(Obstacle.Type type, Obstacle.Section section, float distance)
	{
		Obstacle obstacle = new GameObject("obstacle").AddComponent<Obstacle>();
		obstacle.type = type;
		obstacle.section = section;

		// A helix end leaves 50 more than the other helix pieces: 72 against 22.
		Assert.Equal(distance, obstacle.NextDistance(), 3);
	}

	[Fact]
	public void PoolAvailabilityWrapsPastTheEnd()
	{
		Engine.Load(3);
		ReusablePrefab pool = new GameObject("template").AddComponent<ReusablePrefab>();
		pool.CreateGameObjects(5, null);
		// Takes each of the five objects once, so all of them are out and active.
		for (int i = 0; i < pool.Count(); i++)
			pool.NextGameObject();

		// Here Available(2) follows gameObjects[1] and Available(3) follows gameObjects[2]; each
		// counts as free once inactive or moved back to z −100.
		Assert.False(pool.Available(2));
		pool.gameObjects[1].SetActive(false);
		Assert.True(pool.Available(2));

		Assert.False(pool.Available(3));
		pool.gameObjects[2].transform.position = new Vector3(0, 0, -100);
		Assert.True(pool.Available(3));
	}

	[Fact]
	public void LeaderboardsDropScoresOfZeroOrLessAndCallsWhileSignedOut()
	{
		Leaderboards leaderboards = Leaderboards.SharedInstance();
		leaderboards.ReportScore(0, Helper.GameType.Gatecrasher);
		leaderboards.ReportScore(-1, Helper.GameType.Gatecrasher);
		// Scores of 0 and −1 reach no board at all.
		Assert.Empty(Social.boards);

		leaderboards.ReportScore(3, Helper.GameType.Linechaser);
		// A Linechaser score goes to the time board.
		Assert.Equal(3, Social.boards["YOUR_TIME_LEADERBOARD_ID"]);

		// After a refused sign-in, the report of 9 leaves the board at 3.
		Social.localUser.refuseSignIn = true;
		Social.localUser.Authenticate(success => { });
		leaderboards.ReportScore(9, Helper.GameType.Linechaser);
		Assert.Equal(3, Social.boards["YOUR_TIME_LEADERBOARD_ID"]);
	}
}
