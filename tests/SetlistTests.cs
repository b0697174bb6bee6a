using System.IO;
using UnityEngine;
using Xunit;

// Setlists, played as the gameplay tests play a song (their data folder, clock and song end).
public partial class GameplayTests
{
	// A song of one note that lasts a second and a half.
	private SongEntry SetlistSong(string name)
	{
		string folder = Path.Combine(dataFolder, name);
		WriteSong(folder, "", "[ExpertSingle]\n{\n  192 = N 0 0\n}\n", 1.5f);
		return new SongEntry { folderPath = folder, Name = new SongText(name) };
	}

	// Three songs asked for play in the setlist's order, each followed by its results, whose start
	// goes on to the next song; after the last the menu comes back with no setlist, the index never
	// having passed its end.
	[Fact]
	public void ThreeSongsOfASetlistPlayOneAfterAnotherThenTheMenuComesBack()
	{
		StartRun();
		SetlistMenu menu = Object.FindObjectOfType<SetlistMenu>();
		SongEntry[] songs = { SetlistSong("One"), SetlistSong("Two"), SetlistSong("Three") };
		foreach (SongEntry song in songs)
		{
			menu.AddSongToSetlist(song, (ushort)Difficulty.Expert, "Guitarist");
		}
		Assert.Equal("One (Expert) - Guitarist\nTwo (Expert) - Guitarist\nThree (Expert) - Guitarist", menu.setlistText.text);
		menu.GetComponent<PlayerSelectionCanvas>().OnStartSetlistClicked();
		foreach (SongEntry song in songs)
		{
			StandIn.Engine.Step(1f / 60f);
			game = GameObject.Find("Game Manager").GetComponent<GameManager>();
			Assert.Same(song, GlobalVariables.Instance.CurrentSong);
			Assert.True(GlobalVariables.Instance.SetlistIndex < SongLibrary.Setlist.Count);
			RunToEnd();
			StandIn.Engine.Step(1f / 60f);
			Assert.True(Object.FindObjectOfType<EndOfSong>().enabled);
			// Start: the next song.
			StandIn.Engine.Feed("Escape");
			StandIn.Engine.Advance(0.1f);
		}
		Assert.Null(GameObject.Find("Game Manager"));
		Assert.NotNull(Object.FindObjectOfType<SetlistMenu>());
		Assert.False(GlobalVariables.Instance.IsPlayingSetlist);
		Assert.Equal(0, GlobalVariables.Instance.SetlistIndex);
		Assert.Empty(SongLibrary.Setlist);
	}

	// The room's next song after the setlist's last one: back to the menu, the index kept in the list.
	[Fact]
	public void TheRoomsNextSongAfterTheLastGoesBackToTheMenu()
	{
		StartRun();
		SongLibrary.Setlist.Add(SetlistSong("One"));
		GlobalVariables.Instance.IsPlayingSetlist = true;
		Assert.True(new NetworkGameplayController().HandleMenuAction(ComponentKind.NextSong));
		Assert.Equal(0, GlobalVariables.Instance.SetlistIndex);
		Assert.False(GlobalVariables.Instance.IsPlayingSetlist);
		Assert.Empty(SongLibrary.Setlist);
	}
}
