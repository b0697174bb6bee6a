using UnityEngine;
using Xunit;

public class InputTests : DataFolderTests
{
	public InputTests()
	{
		StartRun();
	}

	// The keyboard's key lines reach the first seat's input player as the action ids that the
	// paddle reads: up moves it, red takes the game back to the main menu.
	[Fact]
	public void KeyLinesReachTheFirstSeatsPlayerAsItsActions()
	{
		Assert.True(GlobalVariables.Instance.PlayerSlots[0].HasPlayer);
		Assert.False(GlobalVariables.Instance.PlayerSlots[1].HasPlayer);
		Paddle paddle = new GameObject("Left Paddle").AddComponent<Paddle>();
		paddle.IsLeftSide = true;
		paddle.MoveSpeed = 6f;
		paddle.MinY = -4f;
		paddle.MaxY = 4f;
		StandIn.Engine.Advance(0.1f);
		for (int i = 0; i < 10; i++)
		{
			StandIn.Engine.Feed("UpArrow");
		}
		StandIn.Engine.Advance(0.5f);
		Assert.True(paddle.transform.localPosition.y > 0.5f);

		StandIn.Engine.Feed("Alpha2");
		StandIn.Engine.Advance(0.1f);
		Assert.False(paddle);
	}
}
