// Stands in for the OS folder/file dialog library (NativeFolderBrowser): answers with the path in PROGRAM_FOLDER_PICKER.
using System;

/// <summary>
/// No window can be shown here, so the dialog answers at once with the path held by the
/// environment variable PROGRAM_FOLDER_PICKER, as if the player had picked it. Unset or empty means
/// the player cancelled, and the dialog returns null as the OS dialog does.
/// </summary>
public class NativeFolderBrowser : FolderBrowser
{
	public const string PathVariable = "PROGRAM_FOLDER_PICKER";

	public string OpenFolderBrowserDialog(string title)
	{
		return Answer(title);
	}

	public string OpenFolderPanel(string title)
	{
		return Answer(title);
	}

	public string OpenFilePanel(string title)
	{
		return Answer(title);
	}

	private static string Answer(string title)
	{
		string path = Environment.GetEnvironmentVariable(PathVariable);
		Console.WriteLine("[dialog] " + title + " -> " + (string.IsNullOrEmpty(path) ? "(cancelled)" : path));
		return string.IsNullOrEmpty(path) ? null : path;
	}
}
