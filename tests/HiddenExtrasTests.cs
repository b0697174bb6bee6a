using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The cheat sequences typed on the main menu, and the hidden game they lead to.
public class HiddenExtrasTests : DataFolderTests
{
	public HiddenExtrasTests()
	{
		BaseMenu.RED = false;
		// The drum hits (ids 5 to 8) that the paddle game's ball plays.
		Environment.SetEnvironmentVariable("PROGRAM_STREAMING_ASSETS", Path.Combine(dataFolder, "streaming"));
		for (SoundEffect id = SoundEffect.FreestyleTom1; id <= SoundEffect.FreestyleSnare; id++)
		{
			GameplayTests.WriteSilence(Path.Combine(ChannelRegistry.SoundDirectory, id + ".wav"), 0.5f);
		}
		StartRun();
	}

	public override void Dispose()
	{
		base.Dispose();
		Environment.SetEnvironmentVariable("PROGRAM_STREAMING_ASSETS", null);
		BaseMenu.RED = false;
	}

	// The channels that the drum hits have been played on.
	private static int[] DrumHitChannels()
	{
		return Enumerable.Range((int)SoundEffect.FreestyleTom1, 4).SelectMany(id => Bass.SampleGetChannels(ChannelRegistry.GetChannel((SoundEffect)id, 0).Handle)).ToArray();
	}

	// Action ids 2, 3, 4 are the keys 3, 4, 5.
	private static void Type(params int[] actions)
	{
		foreach (int action in actions)
		{
			StandIn.Engine.Feed("Alpha" + (action + 1));
		}
		StandIn.Engine.Advance(0.1f + actions.Length * 2f / 60f);
	}

	[Fact]
	public void NoteBomberSequenceShowsTheHiddenPanel()
	{
		NoteBomber bomber = UnityEngine.Object.FindObjectOfType<NoteBomber>();
		Assert.False(bomber.MenuPanel.activeSelf);
		Type(4, 3, 4, 2, 4, 3, 4);
		Assert.False(bomber.MenuPanel.activeSelf);

		Type(2);
		Assert.True(bomber.MenuPanel.activeSelf);
		Assert.True(BaseMenu.RED);
		Assert.True(GlobalVariables.Instance.JustCheating);
		Assert.True(bomber.FirstImage.GetComponent<RotateScript>().GoOrNot);
	}

	// A wrong key ends the attempt; the sequence typed again from its start still counts. Hiding
	// and showing the menu takes the sequences off and puts them back once each.
	[Fact]
	public void WrongKeyEndsTheAttemptAndSequencesSurviveTheMenuBeingHidden()
	{
		NoteBomber bomber = UnityEngine.Object.FindObjectOfType<NoteBomber>();
		Type(4, 3, 4, 3);
		Type(4, 3, 4, 2);
		Assert.False(bomber.MenuPanel.activeSelf);

		bomber.enabled = false;
		Type(4, 3, 4, 2, 4, 3, 4, 2);
		Assert.False(bomber.MenuPanel.activeSelf);
		bomber.enabled = true;
		Type(4, 3, 4, 2, 4, 3, 4, 2);
		Assert.True(bomber.MenuPanel.activeSelf);
	}

	// The "AprilFools" sequence opens the hidden game: the served ball bounces off a wall (with a
	// drum hit) and a paddle, a goal scores and brings another ball, and at WinScore the game ends and goes back.
	[Fact]
	public void AprilFoolsOpensPongersWhichPlaysToWinScoreAndGoesBack()
	{
		Type(2, 4, 4, 4, 4);
		PongersGame game = UnityEngine.Object.FindObjectOfType<PongersGame>();
		Assert.NotNull(game);
		StandIn.Engine.Advance(5.5f);
		Ball ball = UnityEngine.Object.FindObjectOfType<Ball>();
		Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
		Assert.NotEqual(Vector2.zero, body.velocity);

		Vector2 before = body.velocity;
		int[] played = DrumHitChannels();
		ball.transform.position = new Vector2(0f, 4.8f);
		StandIn.Engine.Step(1f / 60f);
		Assert.Equal(-before.y, body.velocity.y, 3);
		Assert.Equal(before.x, body.velocity.x, 3);
		Assert.NotEmpty(DrumHitChannels().Except(played));

		before = body.velocity;
		ball.transform.position = GameObject.Find("Left Paddle").transform.position + new Vector3(0.3f, 0f, 0f);
		StandIn.Engine.Step(1f / 60f);
		Assert.Equal(-1.3f * before.x, body.velocity.x, 3);

		for (int goals = 1; goals <= game.WinScore; goals++)
		{
			ball.transform.position = new Vector2(9.6f, 0f);
			StandIn.Engine.Step(1f / 60f);
			Assert.Equal(goals.ToString(), game.PlayerOneScoreText.text);
			if (goals == 1)
			{
				Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Ball>().Length);
			}
			// The served ball leaves the goal before it is put back in.
			StandIn.Engine.Step(1f / 60f);
		}
		Assert.Equal("You're\nWinner !", game.ResultText.text);
		Assert.True(game.GameOverPanel.activeSelf);
		StandIn.Engine.Advance(3.1f);
		Assert.Null(UnityEngine.Object.FindObjectOfType<PongersGame>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<NoteBomber>());
	}
}
