using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The update notice and the news of the main menu, against a local web server.
public class UpdateAndNewsTests : DataFolderTests
{
	private readonly LocalWebServer server = new LocalWebServer();

	private readonly StringWriter output = new StringWriter();

	private readonly TextWriter console = Console.Out;

	public UpdateAndNewsTests()
	{
		Environment.SetEnvironmentVariable("PROGRAM_VERSION_URL", server.Url("/version.json"));
		Environment.SetEnvironmentVariable("PROGRAM_NEWS_URL", server.Url("/news.json"));
		Console.SetOut(output);
	}

	public override void Dispose()
	{
		Console.SetOut(console);
		base.Dispose();
		server.Dispose();
		Environment.SetEnvironmentVariable("PROGRAM_VERSION_URL", null);
		Environment.SetEnvironmentVariable("PROGRAM_NEWS_URL", null);
	}

	// The main menu as the start makes it, run until the condition holds (the web answers come in
	// the background).
	private static void RunMainMenu(Func<bool> until)
	{
		if (GlobalVariables.Instance == null)
		{
			GameStart.DefineScenes();
			SceneManager.LoadScene("Main Menu");
		}
		for (int frame = 0; frame < 600 && !until(); frame++)
		{
			StandIn.Engine.Step(1f / 60f);
			Thread.Sleep(5);
		}
	}

	// The running build's version (the test host's here), which the start gives the update check.
	private static readonly Version build = new Version(Application.version);

	[Fact]
	public void NewerVersionShowsTheUpdateNoticeAndF12OpensItsLink()
	{
		server.Pages["/version.json"] = "{\"version\":\"" + (build.Major + 1) + ".2305\",\"download\":\"http://downloads.test/v1.23.5\",\"required\":false,\"changeLog\":[\"faster\"]}";
		RunMainMenu(() => UnityEngine.Object.FindObjectOfType<BuildCheck>()?.UpdateAvailable == true);
		StandIn.Engine.Step(1f / 60f);

		Text notice = GameObject.Find("Build Check").GetComponent<Text>();
		Assert.True(notice.enabled);
		Assert.Equal("Version v" + (build.Major + 1) + ".23.5 is available.\nPress F12 to download it.", notice.text);
		StandIn.Engine.Feed("F12");
		StandIn.Engine.Step(1f / 60f);
		Assert.Contains("[url] http://downloads.test/v1.23.5", output.ToString());
	}

	// The build's own version ("1.0000" is 1.0.0) leaves the notice hidden; a server that does not
	// answer leaves it hidden and untouched, and F12 opens nothing.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SameVersionOrServerDownShowsNoNotice(bool serverUp)
	{
		if (serverUp)
		{
			server.Pages["/version.json"] = "{\"version\":\"" + build.Major + "." + build.Minor.ToString("00") + build.Build.ToString("00") + "\",\"download\":\"http://downloads.test/same\"}";
		}
		else
		{
			server.Dispose();
		}
		RunMainMenu(() => GameObject.Find("Build Check")?.GetComponent<Text>().text.Length > 0);
		StandIn.Engine.Feed("F12");
		StandIn.Engine.Advance(0.1f);

		Text notice = GameObject.Find("Build Check").GetComponent<Text>();
		Assert.False(notice.enabled);
		Assert.Equal(serverUp, notice.text.Length > 0);
		Assert.False(UnityEngine.Object.FindObjectOfType<BuildCheck>().UpdateAvailable);
		Assert.DoesNotContain("[url]", output.ToString());
	}

	// A newer build in the remote settings brings their update prompt, whose first answer opens
	// their link.
	[Fact]
	public void NewerRemoteVersionShowsTheUpdatePrompt()
	{
		Directory.CreateDirectory(dataFolder);
		File.WriteAllText(Path.Combine(dataFolder, "RemoteSettings.json"), "{\"version\": \"1.0.0.4080\", \"updTitle\": \"Update is out\", \"updLink\": \"http://update.test\"}");
		RunMainMenu(() => output.ToString().Contains("messageTitleText: Update is out"));
		StandIn.Engine.Step(1f / 60f);
		MenuTests.Press("Return");
		Assert.Contains("[url] http://update.test", output.ToString());
	}

	// The main menu's "News", past the first start's popup ("Continue").
	private void OpenNews()
	{
		RunMainMenu(() => output.ToString().Contains("V1 Popup >"));
		RunMainMenu(() => !UnityEngine.Object.FindObjectOfType<News>().isScanning);
		MenuTests.Press("DownArrow", "Return", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return");
	}

	// The news pages come from the feed, hidden until "News" is chosen; the player moves between
	// them and opens a page's link, and red closes them.
	[Fact]
	public void NewsShowsItsPagesAndOpensTheirLinks()
	{
		server.Pages["/news.json"] = "{\"items\":[{\"title\":\"Tour\",\"text\":\"New songs\",\"link\":\"http://news.test/tour\"},{\"title\":\"Fix\",\"text\":\"Fewer bugs\",\"link\":\"\"}]}";
		RunMainMenu(() => UnityEngine.Object.FindObjectOfType<News>() != null);
		GameObject frame = UnityEngine.Object.FindObjectOfType<News>().transform.Find("frame").gameObject;
		Assert.False(frame.activeSelf);

		OpenNews();
		Assert.True(frame.activeSelf);
		Assert.Contains("[text] titleText: Tour", output.ToString());
		Assert.Contains("[text] pageText: 1/2", output.ToString());
		MenuTests.Press("Return");
		Assert.Contains("[url] http://news.test/tour", output.ToString());

		MenuTests.Press("DownArrow", "Return");
		Assert.Contains("[text] bodyText: Fewer bugs", output.ToString());
		Assert.Contains("[text] pageText: 2/2", output.ToString());
		Assert.DoesNotContain("[url] http://news.test/\n", output.ToString());
		MenuTests.Press("Backspace");
		Assert.False(frame.activeSelf);
	}

	// Without a news URL nothing is asked and nothing is logged: the news say "No news".
	[Fact]
	public void NoNewsUrlShowsNoNewsWithoutAnError()
	{
		Environment.SetEnvironmentVariable("PROGRAM_NEWS_URL", null);
		OpenNews();
		Assert.Contains("[text] bodyText: No news", output.ToString());
		Assert.DoesNotContain("[error]", output.ToString());
	}
}
