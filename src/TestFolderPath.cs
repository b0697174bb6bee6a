/*
 * On Awake, opens a folder panel and then a file panel, logging whether each returned path exists.
 */
using System.IO;
using UnityEngine;

public class TestFolderPath : MonoBehaviour
{
	private FolderBrowser folderBrowser;

	private void Awake()
	{
		folderBrowser = new NativeFolderBrowser();
		Debug.Log((object)Directory.Exists(folderBrowser.OpenFolderPanel("Test")));
		Debug.Log((object)File.Exists(folderBrowser.OpenFilePanel("Test File")));
	}
}
