using System;
using System.IO;
using UnityEngine.SceneManagement;

// A test's own data folder, which PROGRAM_PERSISTENT_DATA names, with the engine stand-in reset
// around the test; a test class adds its own clean-up to Dispose.
public abstract class DataFolderTests : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

	protected DataFolderTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", dataFolder);
		StandIn.Engine.Reset();
	}

	public virtual void Dispose()
	{
		StandIn.Engine.Reset();
		Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", null);
		if (Directory.Exists(dataFolder))
		{
			Directory.Delete(dataFolder, true);
		}
	}

	// A run of the game up to the main menu.
	internal static void StartRun()
	{
		StandIn.Engine.Reset();
		GameStart.DefineScenes();
		SceneManager.LoadScene("Main Menu");
		StandIn.Engine.Advance(0.1f);
	}
}
