// Stands in for the OS folder/file dialog library (FolderBrowser): the dialog interface the game opens.
/// <summary>
/// A dialog that lets the player pick a folder or a file. Each call returns the chosen path, or
/// null when the dialog is cancelled.
/// </summary>
public interface FolderBrowser
{
	string OpenFolderBrowserDialog(string title);

	string OpenFolderPanel(string title);

	string OpenFilePanel(string title);
}
