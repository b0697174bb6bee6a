using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : IDisposable
{
	private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));

	public StartTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", dataFolder);
		StandIn.Engine.Reset();
	}

	public void Dispose()
	{
		StandIn.Engine.Reset();
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", null);
		if (Directory.Exists(dataFolder))
		{
			Directory.Delete(dataFolder, true);
		}
	}

	// The start's first scene brings up the shared state with the saved settings, and it outlives
	// the next scene.
	[Fact]
	public void FirstSceneStartsTheGlobalStateThatOutlivesSceneChanges()
	{
		GameStart.DefineScenes();
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
		GlobalVariables first = GlobalVariables.Instance;
		Assert.NotNull(first);
		Assert.True(File.Exists(Path.Combine(dataFolder, "settings.ini")));

		SceneManager.LoadScene("Credits");
		StandIn.Engine.Advance(0.1f);
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
		Assert.Same(first, GlobalVariables.Instance);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GlobalVariables>());
	}
}
