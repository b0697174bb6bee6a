using UnityEngine;
using Xunit;

public class MenuTests : DataFolderTests
{
	public MenuTests()
	{
		StartRun();
		// The menus here are tried on their own, without the main menu taking the keys.
		GameObject.Find("Main Menu").SetActive(false);
	}

	internal static void Press(params string[] keys)
	{
		foreach (string key in keys)
		{
			StandIn.Engine.Feed(key);
		}
		StandIn.Engine.Advance(keys.Length * 2 / 60f + 0.02f);
	}

	internal static T Closed<T>(string name) where T : Component
	{
		T menu = new GameObject(name).AddComponent<T>();
		menu.gameObject.SetActive(false);
		return menu;
	}

	// The quit prompt: the first seat's keyboard picks "Yes" with green, which runs the action
	// that the caller passed for it, and the prompt closes.
	[Fact]
	public void GreenOnYesRunsTheQuitActionAndClosesThePrompt()
	{
		ConfirmationMenu prompt = Closed<ConfirmationMenu>("Prompt");
		bool quit = false;
		prompt.ShowDirectPrompt("Are you sure you want to quit?", "Yes", "No", () => quit = true, null);
		StandIn.Engine.Advance(0.05f);
		Assert.Equal(new[] { "Yes", "No" }, prompt.menuStrings);
		Assert.True(prompt.menuOpened);

		Press("Return");
		Assert.True(quit);
		Assert.False(prompt.menuOpened);
		Assert.False(prompt.gameObject.activeSelf);
	}

	// The press on the frame a menu opens is not its; up from the first entry goes to the last,
	// down from the last back to the first; red closes the prompt without running an action.
	[Fact]
	public void OpeningFrameIsLockedSelectionWrapsAndRedDismisses()
	{
		ConfirmationMenu prompt = Closed<ConfirmationMenu>("Prompt");
		int yes = 0, no = 0;
		prompt.ShowDirectPrompt("This song requires a rescan!", "Scan Songs", "Don't Scan Songs", () => yes++, () => no++);
		Press("Return");
		Assert.Equal(0, yes);
		Assert.True(prompt.menuOpened);

		Press("UpArrow");
		Assert.Equal("Don't Scan Songs", prompt.selectedEntry);
		Press("DownArrow");
		Assert.Equal("Scan Songs", prompt.selectedEntry);
		Press("UpArrow", "Return");
		Assert.Equal(1, no);
		Assert.False(prompt.menuOpened);

		prompt.ShowDirectPrompt("Couldn't load that song", "Continue", null, null, null);
		StandIn.Engine.Advance(0.05f);
		Press("Backspace");
		Assert.False(prompt.menuOpened);
		Assert.Equal(0, yes);
	}

	// A list longer than the rows scrolls under the last row, and wraps from its last entry to
	// its first with the rows showing it.
	[Fact]
	public void LongListScrollsUnderTheLastRowAndWraps()
	{
		ConfirmationMenu menu = Closed<ConfirmationMenu>("List");
		menu.allowMultiLanguage = false;
		menu.menuStrings = new string[12];
		for (int i = 0; i < 12; i++)
		{
			menu.menuStrings[i] = "Entry " + i;
		}
		menu.gameObject.SetActive(true);
		for (int i = 0; i < 10; i++)
		{
			menu.MoveDown();
		}
		Assert.Equal("Entry 10", menu.selectedEntry);
		Assert.Equal("Entry 1", menu.textObjects[0].text);
		menu.MoveDown();
		menu.MoveDown();
		Assert.Equal("Entry 0", menu.selectedEntry);
		Assert.Equal("Entry 0", menu.textObjects[0].text);
		menu.MoveUp();
		Assert.Equal("Entry 11", menu.selectedEntry);
		Assert.Equal("Entry 11", menu.textObjects[9].text);
	}
}
