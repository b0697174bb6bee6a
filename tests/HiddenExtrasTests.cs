using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The cheat sequences typed on the main menu, and the hidden game they lead to.
public class HiddenExtrasTests : IDisposable
{
	private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "extras-tests-" + Guid.NewGuid().ToString("N"));

	public HiddenExtrasTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", dataFolder);
		StandIn.Engine.Reset();
		BaseMenu.RED = false;
		GameStart.DefineScenes();
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
	}

	public void Dispose()
	{
		StandIn.Engine.Reset();
		BaseMenu.RED = false;
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", null);
		if (Directory.Exists(dataFolder))
		{
			Directory.Delete(dataFolder, true);
		}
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
}
